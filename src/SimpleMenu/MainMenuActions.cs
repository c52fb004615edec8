/*
 * Holds the handlers that UI buttons call: quitting, loading a scene at once or after a fade,
 * opening external pages, playing a click sound and sending analytics events. For a faded scene
 * change, GotoSceneFadeOut subscribes to the static FadeManager.FadeOutComplete event, starts the
 * fade and stores the scene name. The completion handler then unsubscribes and loads that stored
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SimpleMenu
{
    // Swap menus and close/open menus
    public class MainMenuActions : MonoBehaviour
    {
        /// <summary>
        /// This is optional: when it is unset, GotoSceneFadeOut logs a message and loads the scene
        /// with no fade.
        /// </summary>
        [SerializeField] FadeManager fadeManager;
        
        /// <summary>
        /// Carries the target scene from GotoSceneFadeOut to OnGotoSceneFadeOutComplete, since the
        /// event passes no arguments.
        /// </summary>
        string gotoSceneName;

        public void ExitGame()
        {
            Application.Quit();
        }

        public void GotoScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        public void DisableThisButton(Button button)
        {
            button.interactable = false;
        }

        public void GotoSceneFadeOut(string sceneName)
        {
            if (fadeManager != null)
            {
                // The event is static, so the handler removes itself when it runs; otherwise a
                // later fade-out anywhere would load this scene again.
                FadeManager.FadeOutComplete += OnGotoSceneFadeOutComplete;
                fadeManager.FadeOut();

                gotoSceneName = sceneName;
            }
            else
            {
                Debug.Log("No fade manager found");
                GotoScene(sceneName);
            }
        }

        void OnGotoSceneFadeOutComplete()
        {
            // Unsubscribing before the load means each GotoSceneFadeOut call triggers at most one
            // scene load.
            FadeManager.FadeOutComplete -= OnGotoSceneFadeOutComplete;            
            GotoScene(gotoSceneName);
        }

        public void GotoGameJolt()
        {
            Application.OpenURL("https://gamejolt.example/games/game");
        }

        public void GotoItch()
        {
            Application.OpenURL("https://studio.itch.example/game");
        }

        public void GotoWebsite()
        {
            Application.OpenURL("https://game.example");
        }
        public void GotoDiscord()
        {
            Application.OpenURL("https://discord.example/invite");
        }

        public void GotoWebsiteFenrafen()
        {
            Application.OpenURL("http://developer-one.example/");
        }
        public void GotoWebsitePaul()
        {
            Application.OpenURL("http://developer-two.example/");
        }
        public void GotoWebsiteBelvitro()
        {
            Application.OpenURL("https://www.developer-three.example/");
        }

        public void GotoSteam()
        {
            // Doesn't really matter where we call this from, since the game will close anyway
            AnalyticsManager.EventClickedSteam();

            Application.OpenURL("https://store.example/app/game/?utm_source=Game&utm_medium=Demo&utm_campaign=Demo");
        }
        public void GotoEmail()
        {
        }

        public void AudioClick()
        {
            AudioManager.PlayAudioRandomPitch(SoundType.Menu_Click, 0.9f, 1.1f);
        }

        public void StartSessionAnalytics()
        {
            AnalyticsManager.SessionStart();
        }
    }
}
