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
    /// <summary>Only its namespace is imported; nothing of it is used.</summary>
    public sealed class FormerlySerializedAsAttribute : System.Attribute { }
}
