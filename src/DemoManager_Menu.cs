/*
 * An empty MonoBehaviour with no fields and no code.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoManager_Menu : MonoBehaviour
{
}
