/*
 * Shows one consumable's count, price and name in three Text fields set in the inspector, with
 * both numbers written as plain decimal text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsumableSlot : MonoBehaviour
{
    [SerializeField]
    private Text countText;

    [SerializeField]
    private Text consumableName;

    [SerializeField]
    private Text priceText;

    public void SetInfo(int count, int newPrice, string newName)
    {
        priceText.text = newPrice.ToString();
        countText.text = count.ToString();
        consumableName.text = newName;
    }
}
