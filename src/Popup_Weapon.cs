/*
 * Drives a weapon popup that shows an item's stats and one shared health bar kept on a separate
 * world-space canvas. Setup must run first: it fills the base class's text and image maps from
 * named children and caches the bar, its canvas and its target scale. OnShow and OnHide reuse the
 * single tweener field, so each one first completes any running scale tween before starting its
 * own. UpdateItem refreshes the item's damage heights and pushes its stats into the bar.
 */
using DG.Tweening;
using UnityEngine;

public class Popup_Weapon : PopupFront
{
    private HealthBar healthBarSwap;
    private CanvasGroup mainCanvasGroup;
    private Tweener tweener;
    private float localScale;
    private Transform anchorHealthBar;
    private Tile tile;
    private CanvasWorldspace canvasWorldspace;

    internal override void Setup(Transform parent)
    {
        base.Setup(parent);

        // Setup local realtime object references.
        texts.Add(PopupFront.PopupContentType.Text1, transform.Find("TextName").GetComponent<TMPro.TextMeshPro>());
        texts.Add(PopupFront.PopupContentType.Text3, transform.Find("TextDamage").GetComponent<TMPro.TextMeshPro>());
        texts.Add(PopupFront.PopupContentType.Text4, transform.Find("TextHealthMax").GetComponent<TMPro.TextMeshPro>());
        texts.Add(PopupFront.PopupContentType.Text5, transform.Find("TextDamageMax").GetComponent<TMPro.TextMeshPro>());
        texts.Add(PopupFront.PopupContentType.Text6, transform.Find("TextBlock").GetComponent<TMPro.TextMeshPro>());
        images.Add(PopupFront.PopupContentType.Image1, transform.Find("ImageIcon").GetComponent<SpriteRenderer>());
        images.Add(PopupFront.PopupContentType.Image2, transform.Find("ImageBlock").GetComponent<SpriteRenderer>());
        anchorHealthBar = transform.Find("AnchorHealthBar");
        // GameObject.Find searches the scene by name, so a missing or inactive object named
        // CanvasWorldspace makes the GetComponent call throw.
        canvasWorldspace = GameObject.Find("CanvasWorldspace").GetComponent<CanvasWorldspace>();
        healthBarSwap = canvasWorldspace.EquipPopupWorldspace.GetComponent<HealthBar>();
        mainCanvasGroup = healthBarSwap.transform.parent.GetComponent<CanvasGroup>();
        // Target uniform scale for the bar's x and y, used as the end of the show tween and the
        // start of the hide tween.
        localScale = canvasWorldspace.HealthbarEquipPopupScale;
    }

    internal override void UpdateItem(Item item)
    {
        // Rebuilds DamageHeightArray so the next line reads values that match the item's current
        // stats.
        item.SetDamageHeightArray();
        healthBarSwap.SetBarValue(item.Health, item.Damage, item.Block, item.MaxHealth, item.DamageHeightArray, false, false);
    }

    internal override void SetTile(Tile tile)
    {
        base.SetTile(tile);
        this.tile = tile;
    }

    internal override void OnHide()
    {
        base.OnHide();

        // Completing a running show tween snaps it to full scale before the hide starts.
        if (tweener != null)
        {
            tweener.Complete();
            tweener = null;
        }
        // Resetting the scale here makes the shrink start from full size even if a show tween was
        // cut short.
        healthBarSwap.gameObject.transform.localScale = new Vector3(localScale, localScale, 1);
        // InBack dips slightly past the start before shrinking to zero over 0.2s, and the bar is
        // deactivated only once the tween ends.
        tweener = healthBarSwap.gameObject.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack)
            .OnComplete(DisableGameObject);
    }
    private void DisableGameObject()
    {
        healthBarSwap.gameObject.SetActive(false);
    }

    internal override void OnShow()
    {
        base.OnShow();

        // Completing a pending hide tween runs its OnComplete, which deactivates the bar, so the
        // bar is reactivated only after this block.
        if (tweener != null)
        {
            tweener.Complete();
            tweener = null;
        }
        healthBarSwap.gameObject.SetActive(true);
        canvasWorldspace.CenterHealthBar();
        healthBarSwap.gameObject.transform.localScale = Vector3.zero;
        // OutBack overshoots localScale briefly, then settles on it after 0.25s.
        tweener = healthBarSwap.gameObject.transform.DOScale(localScale, 0.25f).SetEase(Ease.OutBack);
        Vector3 offset = new Vector3(0, 1.165f, 0f);
        Vector3 targetPosition = transform.parent.position + offset;
        // The parent's world position plus the offset is written as a 2D anchored position,
        // dropping z; a parent at (2, 3, 0) puts the bar at (2, 4.165).
        healthBarSwap.GetComponent<RectTransform>().anchoredPosition = targetPosition;
    }
}
