/*
 * Keeps one menu open at a time: showing a menu closes the current one, opens the new one and
 * raises MenuChanged with its name.
 */
using UnityEngine;

namespace SimpleMenu
{
    public class MenuManager : MonoBehaviour
    {
        public Menu CurrentMenu; // The menu assigned in the Unity Inspector that should be displayed when the scene loads.
        public System.Action<string> MenuChanged;
        #region Unity

        private void Awake()
        {
            // A no-op handler so Invoke needs no subscriber; Awake runs before Start, so it is set
            // before the first ShowMenu.
            MenuChanged = a => { };
        }
        void Start()
        {
            if (CurrentMenu != null)
            {
                ShowMenu(CurrentMenu);
            }
        }

        #endregion

        /// <summary>
        /// Passing null closes the current menu and raises no event; passing the open menu closes
        /// and reopens it and raises the event again.
        /// </summary>
        public void ShowMenu(Menu menu)
        {
            if (CurrentMenu != null)
            {
                CurrentMenu.IsOpen = false;
                CurrentMenu = null;
            }

            if (menu != null)
            {
                CurrentMenu = menu;
                CurrentMenu.IsOpen = true;

            }
            if (CurrentMenu != null)
            {
                MenuChanged.Invoke(CurrentMenu.name);
            }
        }
    }
}
