/*
 * Marker attribute for fields; being a PropertyAttribute lets property drawers target it.
 */
using UnityEngine;

public class UniqueIdentifierAttribute : PropertyAttribute { }
