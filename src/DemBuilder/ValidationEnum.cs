/*
 * Check results: Valid is zero, and two error cases are numbered one and two.
 */
using UnityEngine;

namespace DemBuilder
{
    public enum ValidationEnum {
        //Valid
        Valid,

        //Errors
        UnConnectedBridge,

        EmptyLayerBetween
    }
}
