/*
 * Shows the saved meta currency as text, refreshed on Awake and on every OnEnable so a reopened
 * menu shows the current value. Other code can call the public UpdateValue after a change.
 */
using TMPro;
using UnityEngine;

public class MenuMetaCurrency : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;

    private void Awake()
    {
        UpdateValue();
    }

    public void UpdateValue()
    {
        int currency = MetaCurrencyManager.GetSavedCurrency();

        text.text = currency.ToString();
    }

    private void OnEnable()
    {
        UpdateValue();
    }
}
