/*
 * Crafting button that sets GameManager.TriggeredSave and, when the save icon is hidden, reveals
 * it with a short red pulse and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CraftingSuppressSave : CraftingButton {

    public override void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
    {
        base.Setup(craftingManager, hasBeenUnhidden);
        if (isHidden)
            return;

        if (!PlayerCanAfford()) {
            Disable();
        }
    }

    protected override void Action () {
        GameManager.TriggeredSave = true;

        // Flash save telegraph
        Image saveIcon = GameObject.Find("SaveIcon").transform.Find("Image").GetComponent<Image>();
        // The pulse and the analytics call run only while the icon is disabled, so using the
        // button again while it shows triggers neither.
        if (!saveIcon.enabled) {
            saveIcon.enabled = true;
            Color offWhiteColor = saveIcon.color;
            Vector3 offScale = saveIcon.transform.localScale;

            saveIcon.color = new Color(1, 0, 0, 0);
            float scale = 2.5f;
            // Both tracks start at 0: the colour goes from transparent red to red and the scale to
            // 2.5 in 0.5s, then both return to their saved values by 1s.
            Sequence telegraphSequence = DOTween.Sequence();
            telegraphSequence.Insert(0, saveIcon.DOColor(Color.red, 0.5f));
            telegraphSequence.Insert(0.5f, saveIcon.DOColor(offWhiteColor, 0.5f));
            telegraphSequence.Insert(0, saveIcon.transform.DOScale(new Vector3(scale, scale, scale), 0.5f));
            telegraphSequence.Insert(0.5f, saveIcon.transform.DOScale(offScale, 0.5f));

            AnalyticsManager.Save_CraftedSuppression();
        }
    }
}
