/*
 * Fills the squad detail panel. AssignStats divides each squad total by the member count, writes
 * these per-member values into the text fields, and, when a previous squad is given, tints each
 * field by whether the value rose or fell. AssignSquadDetailModel connects a model viewer's camera
 * to a RenderTexture sized to the RawImage, so the 3D squad shows inside the panel. The component
 * owns m_RenderTexture and releases it before each replacement.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static TG_SquadPartBlueprint;
using static UnityEngine.MeshSubsetCombineUtility;

public class TG_Inventory_SquadDetailUI : MonoBehaviour
{
    [Header("UI Elements")]
    public Text healthText;
    public Text armorText;
    public Text attackText;
    public Text attackSpeedText;
    public Text moveSpeedText;
    public Text rangeText;
    public Text critChanceText;
    public Text costText;

    public Text descText;
    public Text rarityText;

    public Text squadSizeText;

    [Header("Text Stats Color")]
    [SerializeField] private Color m_StatsDefColor;
    [SerializeField] private Color m_StatsPositiveColor;
    [SerializeField] private Color m_StatsNegativeColor;


    [Header("Model Viewer")]
    public RawImage squadModelViewImage;
    [SerializeField] private int m_RenderTextureDepth = 16;

    private TG_SquadModelViewer m_SquadModelViewer;
    public TG_SquadModelViewer SquadModelViewer
    {
        get => m_SquadModelViewer;
        set => m_SquadModelViewer = value;
    }

    private RenderTexture m_RenderTexture;




    /// <summary>
    /// Assign the stats to the inventory UI
    /// </summary>
    /// <param name="currentSquadData"></param>
    /// <param name="prevSquadData"></param>
    public void AssignStats(TG_SO_SquadData currentSquadData, TG_SO_SquadData prevSquadData = null)
    {
        if (squadModelViewImage != null)
        {
            squadModelViewImage.gameObject.SetActive(true);
        }

        // Held as a float, so the divisions below give per-member averages as floats before any
        // rounding.
        float memberCount = currentSquadData.GetMemberCount();

        var totalHP = Mathf.RoundToInt(currentSquadData.GetTotalHealth() / memberCount);
        // For example, 300 total HP over 3 members gives "100x3".
        healthText.text = totalHP.ToString() + "x" + memberCount.ToString();

        var totalArmor = Mathf.RoundToInt(currentSquadData.GetTotalArmor() / memberCount);
        armorText.text = totalArmor.ToString();

        var tempTotalDamage = currentSquadData.GetTotalDamage();
        // The damage range is averaged per member; a total of 30–60 over 3 members shows as
        // "10-20".
        var totalDamage = new TG_MinMax(tempTotalDamage.minValue / memberCount, tempTotalDamage.maxValue / memberCount);
        var damageText = Mathf.Round(totalDamage.minValue) + "-" + Mathf.Round(totalDamage.maxValue);
        attackText.text = damageText;

        var totalAttackSpeed = Mathf.RoundToInt(currentSquadData.GetTotalAttackSpeed() / memberCount);
        attackSpeedText.text = totalAttackSpeed.ToString();

        // Move speed is not rounded, so it can show decimals such as 2.5.
        float totalMoveSpeed = ((currentSquadData.GetTotalMoveSpeed()) / (memberCount));
        moveSpeedText.text = totalMoveSpeed.ToString();

        var totalAttackRange = Mathf.RoundToInt(currentSquadData.GetTotalAttackRange() / memberCount);
        rangeText.text = totalAttackRange.ToString();

        var totalCritChance = currentSquadData.GetTotalCriticalChance() / memberCount;
        float roundedTotalCritChance = (totalCritChance * 100f) / 100;
        // Shown as a percentage; a total of 0.45 over 3 members gives 0.15 and the text "15%".
        critChanceText.text = (roundedTotalCritChance * 100) + "%";

        costText.text = currentSquadData.UsageCost.ToString();

        descText.text = TG_Localizer.GetSquadFlavorText(currentSquadData.CardID);
        rarityText.text = TG_Localizer.GetRarityLocalization(currentSquadData.CardTier);

        squadSizeText.text = memberCount.ToString();

        // With no previous squad the colors are not touched, so each field keeps the color it had
        // from the last comparison.
        if (prevSquadData)
        {
            // The previous value is rounded the same way as the current one, so equal displayed
            // stats compare equal and get the default color.
            var prevTotalHP = Mathf.RoundToInt(prevSquadData.GetTotalHealth() / prevSquadData.GetMemberCount()); 
            AdjustStatsTextColor(healthText, totalHP, prevTotalHP);

            var prevTotalArmor = Mathf.RoundToInt(prevSquadData.GetTotalArmor() / prevSquadData.GetMemberCount());
            AdjustStatsTextColor(armorText, totalArmor, prevTotalArmor);

            var prevTotalDamage = new TG_MinMax(prevSquadData.GetTotalDamage().minValue / prevSquadData.GetMemberCount(), prevSquadData.GetTotalDamage().maxValue / prevSquadData.GetMemberCount());
            // Damage ranges are compared by their rounded midpoints, because a range has no single
            // value to compare.
            AdjustStatsTextColor(attackText, Mathf.Round(totalDamage.GetMidValue()), Mathf.Round(prevTotalDamage.GetMidValue()));

            var prevTotalAttackSpeed = Mathf.RoundToInt(prevSquadData.GetTotalAttackSpeed() / prevSquadData.GetMemberCount());
            AdjustStatsTextColor(attackSpeedText, totalAttackSpeed, prevTotalAttackSpeed);

            float prevTotalMoveSpeed = ((prevSquadData.GetTotalMoveSpeed()) / (prevSquadData.GetMemberCount()));
            
            AdjustStatsTextColor(moveSpeedText, totalMoveSpeed, prevTotalMoveSpeed);

            var prevTotalAttackRange = Mathf.RoundToInt(prevSquadData.GetTotalAttackRange() / prevSquadData.GetMemberCount());
            AdjustStatsTextColor(rangeText, totalAttackRange, prevTotalAttackRange);

            var prevTotalCritChance = prevSquadData.GetTotalCriticalChance() / prevSquadData.GetMemberCount();
            // Crit chance is compared without rounding, so even a tiny difference changes the
            // color.
            AdjustStatsTextColor(critChanceText, totalCritChance, prevTotalCritChance);

            AdjustStatsTextColor(costText, currentSquadData.UsageCost, prevSquadData.UsageCost, true); // Lower Cost = true, Higher Cost = false

            // Rarity and squad size use the normal direction, so a higher tier or more members
            // shows as positive.
            AdjustStatsTextColor(rarityText, currentSquadData.CardTier, prevSquadData.CardTier);

            AdjustStatsTextColor(squadSizeText, currentSquadData.GetMemberCount(), prevSquadData.GetMemberCount());
        }
    }

    /// <summary>
    /// Color the text based on if the new stats is a positive or negative change
    /// </summary>
    /// <param name="statText"></param>
    /// <param name="currentStatValue"></param>
    /// <param name="prevStatValue"></param>
    /// <param name="reverse"></param>
    private void AdjustStatsTextColor(Text statText, float currentStatValue, float prevStatValue, bool reverse = false)
    {
        // In the normal direction a higher value gets the positive color; with reverse a lower
        // value does, for example cost 3 against 4. Equal values get the default color in both
        // cases.
        if (reverse)
        {
            if (currentStatValue < prevStatValue)
            {
                statText.color = m_StatsPositiveColor;
                return;
            }
            if (currentStatValue > prevStatValue)
            {
                statText.color = m_StatsNegativeColor;
                return;
            }
            statText.color = m_StatsDefColor;
            return;
        }

        if (currentStatValue > prevStatValue)
        {
            statText.color = m_StatsPositiveColor;
            return;
        }
        if (currentStatValue < prevStatValue)
        {
            statText.color = m_StatsNegativeColor;
            return;
        }
        statText.color = m_StatsDefColor;
    }


    /// <summary>
    /// Assign to the UI the model that will be used to show the squad card's data
    /// </summary>
    /// <param name="squadModelViewer"></param>
    /// <param name="squadData"></param>
    public void AssignSquadDetailModel(TG_SquadModelViewer squadModelViewer, TG_SO_SquadData squadData)
    {
        // Stored first because the camera assignment further down reads the viewer through this
        // property.
        SquadModelViewer = squadModelViewer;

        // Then init it
        SquadModelViewer.Init(squadData);

        // We can then activate it if not active
        if (!squadModelViewer.gameObject.activeSelf)
        {
            squadModelViewer.gameObject.SetActive(true);
            // The animation is started only when the viewer was inactive here.
            squadModelViewer.PlayAnimation();
        }

        // Release the RenderTexture first
        if (m_RenderTexture != null)
        {
            // Frees the previous texture's GPU buffers before a new one replaces it, so repeated
            // calls do not leave old buffers allocated.
            m_RenderTexture.Release();
        }

        // Create new RenderTexture
        m_RenderTexture = new RenderTexture(
            (int)squadModelViewImage.rectTransform.rect.width,
            (int)squadModelViewImage.rectTransform.rect.height,
            m_RenderTextureDepth,
            RenderTextureFormat.ARGB32
        );
        // The size comes from the RawImage rect, truncated to whole pixels (256.7 becomes 256).
        // Point filtering keeps those pixels sharp.
        m_RenderTexture.filterMode = FilterMode.Point;

        // Create the GPU resources
        m_RenderTexture.Create();

        // Then assign it to the RawImage
        squadModelViewImage.texture = m_RenderTexture;

        // Then assign it to the camera
        SquadModelViewer.Camera.targetTexture = m_RenderTexture;

        // Enable the color on the image
        squadModelViewImage.color = new Color(1, 1, 1, 1);
    }
}
