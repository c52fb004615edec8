/*
 * Level check results: Valid is zero, and TileError and NoPlayerSpawn are errors.
 */
using UnityEngine;

namespace DemBuilder
{
    public enum LevelValidationEnum 
    {
        //Valid
        Valid,

        //Errors
        TileError,
        NoPlayerSpawn,
    }
}
