using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Splash
{
    /// <summary>
    /// This class waits for a configurable amount of seconds, before loading the desired scene
    /// </summary>
    public class SplashTimer : MonoBehaviour
    {
        // Serialized 
        [SerializeField] private float timeDelay;
        [SerializeField] private string sceneDestination;
        [SerializeField] private GameObject canvasConsent;
        [SerializeField] private GameAnalyticsInitializer gameAnalyticsInitializer;
        [SerializeField] private GameObject buttonOk;

        // Private local
        private bool showConsent = true;
        private float timer;
        private bool isShowing;

        private void Awake()
        {
            // Hidden at startup so the consent form cannot show before the timer runs out.
            canvasConsent.SetActive(false);
        }

        // Start is called before the first frame update
        void Start()
        {
            // Set timer to default value
            timer = timeDelay;
            
            // Show consent form if playerConsent is 0 (as standard)
            if (PlayerPrefsUtility.GetEncryptedInt("playerConsents", 0) == 0)
            {
                // The stored default of 0 means no consent was ever given. Any other value skips
                // the form and starts analytics right away.
                showConsent = true;
            }
            else
            {
                showConsent = false;
                gameAnalyticsInitializer.Setup();
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (timer > 0)
            {
                timer = timer - Time.deltaTime;
            }

            // A timeDelay of zero or less acts on the first frame.
            if (timer <= 0)
            {
                if (showConsent == false)
                {
                    SceneManager.LoadScene(sceneDestination);
                }
                else
                {
                    // Ensure we don't keep calling the below code
                    if (isShowing == false)
                    {
                        // This flag makes the form open once, not every frame after the timer
                        // ends.
                        isShowing = true;
                        canvasConsent.SetActive(true);

                        // Make sure we can see the selected button
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(buttonOk);
                    }
                }
            }
        }

        public void SetConsentAndGotoScene()
        {
            // Storing 1 skips the form on later launches, and analytics starts before the scene
            // changes.
            PlayerPrefsUtility.SetEncryptedInt("playerConsents", 1);
            gameAnalyticsInitializer.Setup();
            SceneManager.LoadScene(sceneDestination);
        }

        public void GotoPrivacyPolicy()
        {
            Application.OpenURL("https://docs.example/privacy-policy");
        }
    }
}
