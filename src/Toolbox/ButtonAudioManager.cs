using UnityEngine;

namespace Toolbox
{
    /// <summary>
    /// Holds the sounds every ButtonAudio plays, so they are chosen in one place.
    /// </summary>
    public class ButtonAudioManager : MonoBehaviour
    {
        [SerializeField] private SoundType onSelect = SoundType.Menu_Hover;
        [SerializeField] private SoundType onActivate = SoundType.Menu_Click;

        public static ButtonAudioManager Instance { get; private set; }

        public SoundType OnSelect => onSelect;
        public SoundType OnActivate => onActivate;

        void Awake()
        {
            Instance = this;
        }
    }
}
