/*
 * Slides two cinematic border panels and a boss health panel between serialized start and end
 * anchors with DOTween. ShowCinema and HideCinema share one border sequence, and each finishes any
 * running sequence before starting its own. The health panel likewise has a single tween. The
 * isShowingCinema flag is set when the borders start coming in and cleared only after they have
 * left. While it is set, TryShowHealth will not bring the health bar in, and ShowCinema pulls back
 * a health bar that is already visible.
 */
using DG.Tweening;
using UnityEngine;

public class CanvasBoss : MonoBehaviour
{
  [SerializeField] private GameObject objectBorders;
  [SerializeField] private RectTransform panelTop, panelBottom;
  [SerializeField] private RectTransform
    anchorCinemaTopStart, anchorCinemaTopEnd,
    anchorCinemaBottomStart, anchorCinemaBottomEnd;

  [Space]
  [SerializeField] private RectTransform panelHealth;
  [SerializeField] private RectTransform anchorHealthStart, anchorHealthEnd;

  private Sequence seqBorder;
  private Tween tweenHealth;

  private bool isShowingCinema = false;

  private void Start()
  {
    // The health panel starts inactive. ShowHealth activates it, and the hide tween deactivates it
    // again when it finishes.
    panelHealth.gameObject.SetActive(false);
  }

  // Cinematic top + bottom borders
  internal void ShowCinema()
  {
    if (!gameObject.activeInHierarchy)
    {
      gameObject.SetActive(true);
    }

    objectBorders.SetActive(true);

    // Completing jumps the old sequence to its end so two sequences never move the panels at the
    // same time.
    if (seqBorder != null && !seqBorder.IsComplete())
    {
      seqBorder.Complete();
    }

    float time = 0.5f;
    // The panels snap to their start anchors first, so each slide covers the full distance even
    // after an interrupted one. Only Y is tweened; X and Z keep the start anchor values.
    panelTop.localPosition = anchorCinemaTopStart.localPosition;
    panelBottom.localPosition = anchorCinemaBottomStart.localPosition;
    seqBorder = DOTween.Sequence();
    seqBorder.Insert(0f, panelTop.DOLocalMoveY(anchorCinemaTopEnd.localPosition.y, time));
    seqBorder.Insert(0f, panelBottom.DOLocalMoveY(anchorCinemaBottomEnd.localPosition.y, time));
    // The flag is set when the slide begins, not when it ends, so TryShowHealth is blocked as soon
    // as the borders start moving in.
    isShowingCinema = true;

    //This will hide cinema boss health bar during a boss cinema or battle
    if (panelHealth.gameObject.activeInHierarchy)
    {
      ShowHealth(false);
    }
  }

  internal void HideCinema()
  {
    if (!gameObject.activeInHierarchy)
    {
      gameObject.SetActive(true);
    }

    // The borders are made active again because a finished hide deactivates them in
    // OnCompleteHideCinema.
    objectBorders.SetActive(true);

    if (seqBorder != null && !seqBorder.IsComplete())
    {
      seqBorder.Complete();
    }

    float time = 0.5f;
    panelTop.localPosition = anchorCinemaTopEnd.localPosition;
    panelBottom.localPosition = anchorCinemaBottomEnd.localPosition;
    seqBorder = DOTween.Sequence();
    seqBorder.Insert(0f, panelTop.DOLocalMoveY(anchorCinemaTopStart.localPosition.y, time));
    // The callback sits on the bottom panel's tween. Both tweens share the same duration and
    // start, so it fires once both panels have left.
    seqBorder.Insert(0f, panelBottom.DOLocalMoveY(anchorCinemaBottomStart.localPosition.y, time).OnComplete(OnCompleteHideCinema));
  }

  private void OnCompleteHideCinema()
  {
    objectBorders.SetActive(false);
    // The flag is cleared only after the slide-out finishes, so the health bar stays blocked until
    // the borders are gone.
    isShowingCinema = false;
  }

  //Boss health bar
  internal void TryShowHealth(bool active)
  {
    // Showing needs no cinematic and the panel not already active. Hiding always runs, even when
    // the panel is already hidden.
    if (active && !isShowingCinema && !panelHealth.gameObject.activeInHierarchy)
    {
      ShowHealth(true);
    }
    else if (!active)
    {
      ShowHealth(false);
    }
  }

  internal void ShowHealth(bool show)
  {
    // The panel is activated in both directions so the hide tween runs on a visible object.
    // Deactivation waits for OnPanelHealthComplete.
    panelHealth.gameObject.SetActive(true);

    if (tweenHealth != null && !tweenHealth.IsComplete())
    {
      tweenHealth.Complete();
    }

    if (show)
    {
      panelHealth.localPosition = anchorHealthStart.localPosition;
      tweenHealth = panelHealth.DOLocalMoveY(anchorHealthEnd.localPosition.y, 0.5f);
    }
    else
    {
      tweenHealth = panelHealth.DOLocalMoveY(anchorHealthStart.localPosition.y, 0.5f).OnComplete(OnPanelHealthComplete);
    }
  }

  private void OnPanelHealthComplete()
  {
    panelHealth.gameObject.SetActive(false);
  }
}
