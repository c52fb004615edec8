/*
 * Owns the GamePackage on a component that survives scene loads, and exposes the theme of the
 * current loop.
 */
using UnityEngine;

public class GamePackageContainer : MonoBehaviour
{
    [SerializeField]
    private GamePackage gamePackage = new GamePackage();

    public GamePackage GamePackage
    {
        get
        {
            return gamePackage;
        }
        set
        {
            gamePackage = value;
        }
    }

    public ThemeSettings Theme
    {
        get
        {
            // This fails when CurrentLoop is null, for example once the index is past the last
            // loop.
            return gamePackage.SessionPackage.CurrentLoop.Blueprint.Theme;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
