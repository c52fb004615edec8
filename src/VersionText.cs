/*
 * Writes GameSettings' version string into this object's legacy UI Text, or else into a
 * TextMeshProUGUI. The legacy component wins when both are present, and nothing is written when
 * neither is present.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VersionText : MonoBehaviour
{
    void Awake()
    {
        if ( GetComponent <Text> () != null )
        {
            GetComponent <Text>().text = GameSettings.GetVersionString();
        }
        else if ( GetComponent <TextMeshProUGUI>() != null )
        {
            GetComponent <TextMeshProUGUI> ().text = GameSettings.GetVersionString();
        }
    }
}
