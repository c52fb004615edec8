/*
 * An empty PropertyAttribute subclass, so it only marks fields.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
    public ReadOnlyAttribute() { }
}
