/*
 * Colour channel choice stored as int: None is 0, All is 1, then red, green and blue are 2 to 4.
 */
using UnityEngine;

namespace Prime31
{
    public enum SLKColorchannels : int
    {
        None = 0,

        All = 1,

        Red = 2,

        Green = 3,


        Blue = 4,
    }
}
