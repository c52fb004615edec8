/*
 * Shows and hides a crafting panel by sliding its content between two scene anchors while fading
 * its canvas group, and tweens a marker to given positions. Setup must run first, since it looks
 * up every scene object the other methods use and registers the canvas with the manager. Showing
 * the panel hides the introduction controls and shows the craft introduction, and hiding does the
 * reverse.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

public class CanvasManagerCraft : MonoBehaviour {

    private CanvasManager canvasManager;

    private GameObject canvasCraft;
    private GameObject canvasCraftContent;
    private RectTransform anchorCraftStart;
    private RectTransform anchorCraftEnd;
    private CanvasGroup canvasGroup;

    private Sequence sequenceMove;

    private GameObject marker;
    private Tween tweenMarker;

    private bool isCanvasShownCraft;
    public GameObject CanvasCraft {
        get { return canvasCraft; }
    }
    public bool IsCanvasShownCraft {
        get { return isCanvasShownCraft; }
    }

    internal void Setup(CanvasManager canvasManager) {
        this.canvasManager = canvasManager;

        canvasCraft = GameObject.Find("CanvasCraft");
        canvasCraftContent = canvasCraft.transform.Find("Main").gameObject;

        canvasGroup = canvasCraft.GetComponent<CanvasGroup>();

        anchorCraftStart = GameObject.Find("AnchorCraftStart").GetComponent<RectTransform>();
        anchorCraftEnd = GameObject.Find("AnchorCraftEnd").GetComponent<RectTransform>();

        marker = GameObject.Find("CraftMarker");

        canvasManager.SetupCanvas(canvasCraft, false);
    }

    internal void SetCraftCanvas(bool active) {
        isCanvasShownCraft = active;
        
        canvasManager.CanvasIntroductionControls.SetShow(!active);

        // Completing a running sequence first keeps two show or hide animations from fighting over
        // the same position and alpha.
        if(sequenceMove != null) {
            sequenceMove.Complete();
        }

        if(active == true) {
            canvasCraft.SetActive(active);

            // The content restarts from the start anchor at zero alpha on every show, so the
            // slide-in always looks the same.
            canvasCraftContent.transform.localPosition = anchorCraftStart.localPosition;

            canvasGroup.alpha = 0;

            sequenceMove = DOTween.Sequence();

            sequenceMove.Insert(0, canvasCraftContent.transform.DOLocalMove(anchorCraftEnd.localPosition, 0.5f));
            sequenceMove.Insert(0, canvasGroup.DOFade(1, 0.5f));
        } else {
            canvasGroup.alpha = 1;

            sequenceMove = DOTween.Sequence();

            // The canvas is deactivated only when the slide back ends, so the fade-out stays
            // visible for its full half second.
            sequenceMove.Insert(0, canvasCraftContent.transform.DOLocalMove(anchorCraftStart.localPosition, 0.5f).OnComplete(OnCompleteLocalMove));
            sequenceMove.Insert(0, canvasGroup.DOFade(0, 0.5f));
        }

        canvasManager.CanvasIntroductionCraft.SetShow(active);
    }

    void OnCompleteLocalMove() {
        canvasCraft.SetActive(false);
    }

    internal void MoveMarker(Vector3 position, bool instant = false) {
        // The previous move is completed first, so the marker jumps to its last target before the
        // new 0.125 second linear move starts.
        if(tweenMarker != null) {
            tweenMarker.Complete();
        }
        tweenMarker = marker.transform.DOMove(position, 0.125f).SetEase(Ease.Linear);
    }
}
