/*
 * An asset that describes a building: its name, its basic stats, its state behavior and attack
 * behavior assets, its building type, and whether it can be captured. Every field is exposed
 * through a public property with both a getter and a setter.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_Building", menuName = "Data/Building")]
public class TG_SO_Building : ScriptableObject
{
    [SerializeField]
    private string m_BuildingName;
    [Header("Stats")]
    [SerializeField]
    private TG_BasicStats m_BuildingStats;

    
    [Header("Behavior")]
    [SerializeField]
    private TG_SO_State m_BuildingBehavior;
    
    [SerializeField]
    private TG_SO_BuildingAttack m_AttackBehavior;

    [SerializeField]
    private TG_BuildingType m_BuildingType;

    /// <summary>
    /// Buildings cannot be captured unless this is enabled on the asset.
    /// </summary>
    [SerializeField]
    private bool m_CanBeCaptured = false;

    public string BuildingName
    {
        get { return m_BuildingName; }
        set { m_BuildingName = value; }
    }


    /// <summary>
    /// TG_BasicStats is returned as stored, so changing it through this property changes the
    /// asset's data.
    /// </summary>
    public TG_BasicStats BuildingStats
    {
        get { return m_BuildingStats; }
        set { m_BuildingStats = value;}
    }

    public TG_BuildingType BuildingType 
    { 
        get => m_BuildingType; 
        set => m_BuildingType = value; 
    }

    public bool CanBeCaptured 
    { 
        get => m_CanBeCaptured; 
        set => m_CanBeCaptured = value; 
    }



    public TG_SO_State BuildingBehavior
    {
        get { return m_BuildingBehavior; }
        set { m_BuildingBehavior = value; }
    }

    public TG_SO_BuildingAttack AttackBehavior 
    { 
        get => m_AttackBehavior; 
        set => m_AttackBehavior = value; 
    }

    public void InitializeData()
    {
    }
}
