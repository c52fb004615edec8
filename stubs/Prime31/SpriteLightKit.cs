// Stand-in for Prime31's SpriteLightKit component: only its enabled flag is used; nothing is lit or drawn.
using UnityEngine;

namespace Prime31
{
    public class SpriteLightKit : MonoBehaviour
    {
    }
}
