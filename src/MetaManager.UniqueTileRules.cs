/*
 * Answers two unlock questions from MetaManager lock states for two inspector-set characters. The
 * cage case is allowed only while the cage character is locked. The Bjorn case is allowed only
 * once the cage character is unlocked and Bjorn is still locked.
 */
using UnityEngine;

public class UniqueTileRules : MonoBehaviour
{
    [SerializeField]
    private CharacterMeta characterUnlocked_CharacterCage;

    [SerializeField]
    private CharacterMeta characterUnlocked_CharacterBjorn;

    #region Public Methods

   
    internal bool IsAllowed_CharacterCage()
    {
        return (MetaManager.GetCharacterStatus(characterUnlocked_CharacterCage.UniqueID) == MetaManager.LockState.Locked);
    }

    internal bool IsAllowed_CharacterBjorn()
    {
        var bjornLocked = (MetaManager.GetCharacterStatus(characterUnlocked_CharacterBjorn.UniqueID) == MetaManager.LockState.Locked);

        var cageUnlocked = (MetaManager.GetCharacterStatus(characterUnlocked_CharacterCage.UniqueID) == MetaManager.LockState.Unlocked);

        return bjornLocked && cageUnlocked;
    }

    #endregion
}
