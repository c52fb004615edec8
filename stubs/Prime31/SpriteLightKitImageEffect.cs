// Stand-in for Prime31's SpriteLightKitImageEffect component: only its enabled flag is used; no effect is applied.
using UnityEngine;

namespace Prime31
{
    public class SpriteLightKitImageEffect : MonoBehaviour
    {
    }
}
