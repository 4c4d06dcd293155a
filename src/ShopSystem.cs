using UnityEngine;

/// <summary>
/// The shop's items, each with a price in crystals; an item's buy mark shows while the saved crystals
/// cover its price.
/// </summary>
public class ShopSystem : MonoBehaviour
{
    public GameObject[] buyMarks;
    public int[] prices;

    public void CheckToBuy()
    {
        for (int i = 0; i < buyMarks.Length; i++)
        {
            buyMarks[i].SetActive(PlayerPrefs.GetInt("crystals") >= prices[i]);
        }
    }
}
