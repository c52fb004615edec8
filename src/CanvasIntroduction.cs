/*
 * Shows an introduction panel only on the first level of area zero. It slides the panel between
 * two marker transforms with a DOTween sequence and fades its CanvasGroup. On any other level
 * Setup hides it and marks it disabled, so later SetShow calls do nothing. Setup must run before
 * SetShow because it caches the CanvasGroup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanvasIntroduction : MonoBehaviour
{
    [SerializeField] private RectTransform panelRect;
    [SerializeField] private RectTransform inPosition;
    [SerializeField] private RectTransform outPosition;

    internal bool IsDisabled = false;
    CanvasGroup canvasGroup;

    Tween tweenFade;
    Sequence seqFade;

    internal void Setup(GameSetupManager gameSetupManager)
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Both values must be zero; for example, area 0 with level index 1 takes the disabled
        // branch.
        if (gameSetupManager.GamePackage.GamePackage.LoopPackage.AreaNumber == 0 && gameSetupManager.LevelIndex == 0)
        {
            // Default
            canvasGroup.alpha = 1f;
            panelRect.localPosition = inPosition.localPosition;
        }
        else
        {
            canvasGroup.alpha = 0f;
            IsDisabled = true;
        }
    }

    internal void SetShow(bool show)
    {
        if (!IsDisabled)
        {
            if (seqFade != null)
            {
                // Snapping the previous sequence to its end state stops an older slide from moving
                // the panel alongside the new one.
                seqFade.Complete();
            }

            if (show)
            {
                canvasGroup.alpha = 0f;
                gameObject.SetActive(true);
                panelRect.localPosition = outPosition.localPosition;
                seqFade = DOTween.Sequence();
                seqFade.Append(panelRect.DOLocalMove(inPosition.localPosition, 0.5f));
                // Duration() is 0.5 here, so the fade starts at 0.25s and lasts 0.25s, ending
                // together with the move.
                seqFade.Insert(seqFade.Duration() / 2, canvasGroup.DOFade(1f, seqFade.Duration() / 2));
            }
            else
            {
                seqFade = DOTween.Sequence();
                canvasGroup.alpha = 1f;
                seqFade.Append(panelRect.DOLocalMove(outPosition.localPosition, 0.5f).OnComplete(FadeOutComplete));
                // The fade covers the first 0.25s of the 0.5s slide; the object is deactivated
                // only when the move finishes.
                seqFade.Insert(0, canvasGroup.DOFade(0f, seqFade.Duration() / 2));
            }
        }
    }

    void FadeOutComplete()
    {
        gameObject.SetActive(false);
    }
}
