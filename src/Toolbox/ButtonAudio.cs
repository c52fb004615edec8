/*
 * Plays button sounds from the shared ButtonAudioManager: the select sound on hover or selection,
 * and the activate sound on submit or on a selection made with a left click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Toolbox 
{
    public class ButtonAudio : MonoBehaviour, IPointerEnterHandler, ISelectHandler,
    ISubmitHandler {

        private bool started;

        public void OnPointerEnter(PointerEventData ped) {
            AudioManager.PlayAudio(ButtonAudioManager.Instance.OnSelect);
        }

        /// <summary>
        /// started turns true in the first Update, so selections during the object's first frame
        /// stay silent.
        /// </summary>
        public void OnSelect(BaseEventData eventData) {
            //To avoid a bug where the select audio seems somehow to play on start
            if (!started) return;

            if (eventData.currentInputModule != null && eventData.currentInputModule.input.GetMouseButtonDown(0))
            {
                AudioManager.PlayAudio(ButtonAudioManager.Instance.OnActivate);
            }
            else
            {
                AudioManager.PlayAudio(ButtonAudioManager.Instance.OnSelect);
            }
        }

        public void OnSubmit(BaseEventData eventData) {
            AudioManager.PlayAudio(ButtonAudioManager.Instance.OnActivate);

        }

		private void Update()
		{
            started = true;
		}
	}
}
