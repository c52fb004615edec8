using UnityEngine;

public class EndScreenManager : MonoBehaviour
{
    /// <summary>
    /// Makes the cursor visible again on the end screen.
    /// </summary>
    public void Awake()
    {
        Cursor.visible = true;
    }
}
