// Stand-in for the engine's script attributes, coroutine yield instructions and Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    /// <summary>Base of the inspector attributes of fields.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { this.header = header; } public readonly string header; }

    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height = 8f) { this.height = height; } public readonly float height; }

    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } public readonly string tooltip; }

    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { this.min = min; this.max = max; } public readonly float min, max; }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>Base of what a coroutine may yield.</summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    /// <summary>A running coroutine of a MonoBehaviour.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WakeTime;
        internal bool Done;
    }
}
