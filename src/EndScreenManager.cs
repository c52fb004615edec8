using UnityEngine;

public class EndScreenManager : MonoBehaviour
{
    /// <summary>
    /// Makes the cursor visible again on the end screen, and marks the finished run's character.
    /// Both endings load this scene: the exit of the last loop and the ending canvas's button.
    /// </summary>
    public void Awake()
    {
        Cursor.visible = true;

        GameObject gamePackageContainer = GameObject.FindGameObjectWithTag("GamePackageContainer");
        if (gamePackageContainer != null)
        {
            SetCharacterCompleted(gamePackageContainer.GetComponent<GamePackageContainer>().GamePackage);
        }
    }

    /// <summary>
    /// Records the character as completed on the run's difficulty, unlocks its ending character and
    /// grants its completion achievement.
    /// </summary>
    private void SetCharacterCompleted(GamePackage gamePackage)
    {
        CharacterMeta character = gamePackage.CharacterPackage.ActiveCharacterMeta;
        bool isHard = gamePackage.DifficultyPackage.Name == "Hard";

        if (isHard)
        {
            MetaManager.SetCharacterStatusCompletedHard(character.UniqueID);
        }
        else
        {
            MetaManager.SetCharacterStatusCompletedNormal(character.UniqueID);
        }

        if (character.EndingCharacterUnlock != null)
        {
            MetaManager.SetCharacterStatus(character.EndingCharacterUnlock.UniqueID, CharacterMeta.CharacterStatus.Unlocked);
        }

        if (SteamController.UseSteam && SteamController.Instance.IsSteamInitialized)
        {
            SteamController.Instance.UnlockSteamAchievement(isHard ? character.Steam_achievement_characterComplete_hard : character.Steam_achievement_characterComplete);
        }
    }
}
