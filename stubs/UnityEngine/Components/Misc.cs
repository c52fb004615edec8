// Stand-in for engine types the scripts only name: GraphicsBuffer, UnityEngine.Rendering, FormerlySerializedAs.
namespace UnityEngine
{
    /// <summary>Only imported with `using static`; nothing of it is used.</summary>
    public sealed class GraphicsBuffer { }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour { }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }

        public string oldName { get; }
    }
}
