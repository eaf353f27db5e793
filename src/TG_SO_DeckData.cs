/*
 * Asset holding a named deck with a localization ID and a serialized card list, exposed through a
 * property with a private setter.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Deck", menuName = "Data/Card/Deck")]
public class TG_SO_DeckData : ScriptableObject
{
    public string deckName;
    public string deckLocID;
    public List<TG_SO_CardData> CardDataList { get => cardDataList; private set => cardDataList = value; }
    [SerializeField]
    private List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
}
