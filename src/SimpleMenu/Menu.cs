using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.EventSystems;

namespace SimpleMenu
{
    public class Menu : MonoBehaviour
    {
        public bool startEnabled;
        string UIVerticalName = "Menu Vertical";
        string UIHorizontalName = "Menu Horizontal";

        public Button selectedButton;

        CanvasGroup canvasGroup;
        bool isEnabled;

        Rewired.Player input;

        // Used by MenuManager god class
        public bool IsOpen
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Setting this toggles the active state, interactivity and raycast blocking
                // together, and may move controller focus.
                HandleEnabled(value);
            }
        }

        // Used for swapping this menu UI element enabled and disabled
        void HandleEnabled(bool enabled)
        {
            isEnabled = enabled;
            gameObject.SetActive(enabled);
            GetComponent<CanvasGroup>().interactable = enabled;
            GetComponent<CanvasGroup>().blocksRaycasts = enabled;

            if (enabled && selectedButton != null)
            {
                // Focus is only forced when a joystick is connected, so mouse users do not see a
                // pre-highlighted button.
                if (input.controllers.joystickCount > 0)
                {
                    // Clearing before setting makes the EventSystem treat the button as newly
                    // selected and redraw its highlight.
                    EventSystem.current.SetSelectedGameObject(null);
                    EventSystem.current.SetSelectedGameObject(selectedButton.gameObject);
                }
            }
        }

        void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            // Mirrors startEnabled so IsOpen reads correctly before Start applies the state.
            isEnabled = startEnabled;
            // Rewired must have a player named "Player". HandleEnabled and Start read its
            // controllers.
            input = ReInput.players.GetPlayer("Player");
        }

        void Start()
        {
            // Swap the starting state of this UI element
            gameObject.SetActive(startEnabled);

            canvasGroup.interactable = startEnabled;
            canvasGroup.blocksRaycasts = startEnabled;

            // Reset transform position
            RectTransform rectTransform = GetComponent<RectTransform>();
            // Zero offsets stretch the panel to its anchors, whatever position it was given in the
            // editor.
            Vector2 currentPos = new Vector2(0, 0);
            rectTransform.offsetMin = currentPos;
            rectTransform.offsetMax = currentPos;

            // Make sure we don't mess up enabled and disabled at startup, for the none active ones - EZ Short-circuit logic
            if (startEnabled && input.controllers.joystickCount > 0 && selectedButton != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
                EventSystem.current.SetSelectedGameObject(selectedButton.gameObject);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Call this every frame instead, since GameJam only has one cased controller (Suddenly the problem was solved by doing that!)
            if (selectedButton != null)
            {
                ControllerType lastInput = ReInput.controllers.GetLastActiveControllerType();
                // Only keyboard or joystick input restores focus, so the mouse can leave nothing
                // selected.
                if (lastInput == ControllerType.Keyboard || lastInput == ControllerType.Joystick)
                {
                    // Focus is restored when nothing is selected, or when the selected object was
                    // hidden, for example by closing the menu that held it.
                    if (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.activeInHierarchy == true)
                    {
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(selectedButton.gameObject);
                    }
                }
            }
        }
    }
}
