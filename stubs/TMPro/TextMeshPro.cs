// Stand-in for TextMesh Pro (TMPro): text components for the UI and the world that hold their values; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        string m_text = "";

        [SerializeField]
        float m_fontSize = 36f;

        public virtual string text { get { return m_text; } set { m_text = value; } }

        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
    }

    /// <summary>Text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>Text placed in the world.</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
