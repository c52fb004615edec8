/*
 * Runs the trinket menu. It builds trinket instances through its own TrinketList, has the
 * container show them as icons, and listens for clicks on each icon. A click stores the selection
 * and fills the text fields for the trinket's status; an unlocked trinket is selected at once into
 * the static SelectedTrinket. Unlocking spends saved meta currency. Setting NeedsReload makes the
 * next OnEnable rebuild everything.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TrinketMenuManager : MonoBehaviour
{
    public static bool NeedsReload;
    [SerializeField]
    private TextMeshProUGUI trinketName, trinketFlavor, trinketDescription, trinketCost;
    [SerializeField]
    private Image trinketCostIcon;
    [SerializeField]
    private TrinketContainer container;
    [SerializeField]
    private TrinketList prefabTrinketList;
    [SerializeField]
    private Button buttonUnlock, buttonSelect;
    [SerializeField]
    private MenuMetaCurrency menuMetaCurrency;

    private TrinketMeta selectedTrinket;
    private TrinketList trinketList;
    /// <summary>
    /// This stays -1 until an icon is clicked. It indexes both the container's trinket list and its
    /// icon list.
    /// </summary>
    private int selectedID = -1;

    public TrinketList TrinketList
    {
        get
        {
            return trinketList;
        }
    }

    /// <summary>
    /// Static, so the chosen trinket outlives this menu object.
    /// </summary>
    public static TrinketMeta SelectedTrinket;

    private void Awake()
    {
        trinketList = Instantiate(prefabTrinketList).GetComponent<TrinketList>();
    }

    private void Start()
    {
        Reload();
    }

    private void OnEnable()
    {
        // The first build happens in Start. On the first enable, OnEnable runs before Start, so if
        // the flag is already set then, the menu is built twice.
        if (NeedsReload)
        {
            NeedsReload = false;
            Reload();
        }
    }

    private void Reload()
    {
        ResetInfo();
        buttonUnlock.gameObject.SetActive(false);
        buttonSelect.gameObject.SetActive(false);
        // Trinkets are rebuilt before the container shows them, and listeners are added afterwards
        // to the icons the container has just made.
        trinketList.SetupTrinkets();
        container.ShowTrinkets(trinketList.Trinkets);
        List<GameObject> trinketIcons = container.CurrentTrinketIcons;
        for (int i = 0; i < trinketIcons.Count; i++)
        {
            trinketIcons[i].transform.GetComponent<TrinketIconClick>().OnClick.AddListener(TrinketClicked);
        }
    }

    private void TrinketClicked(int id)
    {
        // The click id is used as a list index, so icon ids must match list positions.
        TrinketMeta trinket = container.CurrentTrinkets[id];
        selectedID = id;
        selectedTrinket = trinket;
        UpdateDescription();
        if (trinket.Status == TrinketMeta.TrinketStatus.Unlocked)
        {
            ButtonSelect();
        }
    }

    private void UpdateDescription()
    {
        if (selectedTrinket.Status == TrinketMeta.TrinketStatus.Hidden)
        {
            ResetInfo();
            trinketDescription.text = "Find trinket in game.";
            trinketName.text = "???";
            buttonUnlock.gameObject.SetActive(false);
            buttonSelect.gameObject.SetActive(false);
        }
        else if (selectedTrinket.Status == TrinketMeta.TrinketStatus.Discovered)
        {
            buttonUnlock.gameObject.SetActive(true);
            buttonSelect.gameObject.SetActive(false);
            trinketCostIcon.enabled = true;
            trinketCost.text = selectedTrinket.Cost.ToString();
            trinketFlavor.text = "";
            trinketDescription.text = "Identify to learn it's mystery.";
            trinketName.text = selectedTrinket.Name;
            int metaCurrency = MetaCurrencyManager.GetSavedCurrency();
            // Example: a cost of 50 with 30 saved shows the cost in red and disables Unlock; a
            // cost of 30 with 30 saved allows it.
            trinketCost.color = selectedTrinket.Cost > metaCurrency ? Color.red : Color.white;
            buttonUnlock.interactable = selectedTrinket.Cost > metaCurrency ? false : true;
        }
        else if (selectedTrinket.Status == TrinketMeta.TrinketStatus.Unlocked)
        {
            // buttonSelect is not changed here; TrinketClicked selects unlocked trinkets directly.
            buttonUnlock.gameObject.SetActive(false);
            trinketCostIcon.enabled = false;
            trinketCost.text = "";
            trinketFlavor.text = selectedTrinket.Flavor;
            trinketDescription.text = selectedTrinket.Description;
            trinketName.text = selectedTrinket.Name;
        }
    }

    private void ResetInfo()
    {
        trinketName.text = "";
        trinketFlavor.text = "";
        trinketDescription.text = "";
        trinketCost.text = "";
        trinketCostIcon.enabled = false;
    }

    //called by unity button
    public void ButtonSelect()
    {
        // This needs a clicked icon first: while selectedID is -1, the icon lookup below is out of
        // range.
        SelectedTrinket = selectedTrinket;
        // Every icon is cleared before the chosen one is marked, so only one icon shows the
        // overlay.
        for (int i = 0; i < container.CurrentTrinketIcons.Count; i++)
        {
            container.CurrentTrinketIcons[i].GetComponent<TrinketIconClick>().Deselected();
        }
        container.CurrentTrinketIcons[selectedID].GetComponent<TrinketIconClick>().Selected();
    }

    public void ButtonUnlock()
    {
        // The Unity object conversion gives false for a null or destroyed trinket.
        if (!(bool)selectedTrinket)
            return;
        // Currency is checked again here, not only through the button's interactable state.
        if (MetaCurrencyManager.GetSavedCurrency() >= selectedTrinket.Cost)
        {
            MetaCurrencyManager.RemoveSavedCurrency(selectedTrinket.Cost);
            selectedTrinket.SetNewStatus(TrinketMeta.TrinketStatus.Unlocked, true);
            container.UpdateIconStatus(selectedID, selectedTrinket.Status);
            UpdateDescription();
            menuMetaCurrency.UpdateValue();
            ButtonSelect();
        }
    }

    public void ButtonHide()
    {
        if (!(bool)selectedTrinket)
            return;
        // Sets the status directly, with no cost and no change to currency; ButtonDiscover does
        // the same for Discovered.
        selectedTrinket.SetNewStatus(TrinketMeta.TrinketStatus.Hidden, true);
        container.UpdateIconStatus(selectedID, selectedTrinket.Status);
        UpdateDescription();
    }

    public void ButtonDiscover()
    {
        if (!(bool)selectedTrinket)
            return;
        selectedTrinket.SetNewStatus(TrinketMeta.TrinketStatus.Discovered, true);
        container.UpdateIconStatus(selectedID, selectedTrinket.Status);
        UpdateDescription();
    }
}
