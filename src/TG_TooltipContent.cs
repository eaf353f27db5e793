/*
 * Plain data holders passed to the tooltip manager: text entries, or a card or relic to preview.
 */
using UnityEngine;

public abstract class TG_TooltipContent
{
}

public class TG_TooltipTextContent : TG_TooltipContent
{
    public string title;
    public string desc;
    public string flavor;
}

public class TG_TooltipCardContent : TG_TooltipContent
{
    public TG_SO_CardData cardData;
    public TG_SO_RelicData relicData;
    public bool showManaCost = true;
}
