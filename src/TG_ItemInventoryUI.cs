using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clickable parts shared by every inventory/shop/draft card button.
/// </summary>
public class TG_ItemInventoryUI : MonoBehaviour
{
    public Button cardButton;
    public Button buyButton;
    public Button infoButton;
    public Text buyPriceText;
    public GameObject cardPricePanel;
}
