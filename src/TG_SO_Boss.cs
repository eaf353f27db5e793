using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_Boss", menuName = "Data/Boss")]
public class TG_SO_Boss : ScriptableObject
{
    [SerializeField]
    private string bossID;

    [SerializeField]
    private string bossName;

    [SerializeField]
    private Sprite bossSprite;

    [SerializeField]
    private IDList bossBattleIDList;
    [SerializeField]
    private List<IDList> eliteBattleIDList;

    public string BossID
    {
        get { return bossID; }
        set { bossID = value; }
    }

    public string BossName
    {
        get { return bossName; }
        set { bossName = value; }
    }

    public Sprite BossSprite
    {
        get { return bossSprite; }
        set { bossSprite = value; }
    }

    public IDList BossBattleIDList
    {
        get { return bossBattleIDList; }
        set { bossBattleIDList = value; }
    }

    public List<IDList> EliteBattleIDList
    {
        get { return eliteBattleIDList; }
        set { eliteBattleIDList = value; }
    }

    /// <summary>
    /// Creates the list on first use.
    /// </summary>
    public void AddBossBattle(string bossBattleID)
    {
        if (BossBattleIDList == null)
        {
            BossBattleIDList = new IDList();
        }
        BossBattleIDList.idList.Add(bossBattleID);
    }
    /// <summary>
    /// Tier is 1-based. Missing tiers are padded with empty lists, so adding tier 3 to an empty
    /// boss creates three lists and stores the ID at index 2. A tier below 1 throws.
    /// </summary>
    public void AddEliteBattle(string eliteBattleID, int tier)
    {
        if (EliteBattleIDList == null)
        {
            EliteBattleIDList = new List<IDList>();
        }
        while (EliteBattleIDList.Count < tier)
        {
            EliteBattleIDList.Add(new IDList());
        }

        EliteBattleIDList[tier - 1].idList.Add(eliteBattleID);
    }

    /// <summary>
    /// The same seed always returns the same boss battle, and the global Random state is left
    /// untouched. The list must be non-empty: Range(0, 0) returns 0 and indexing then throws.
    /// </summary>
    public string GetRandomBossBattle(int randomSeed)
    {
        // Save the previous random State so that we can restore it at the end
        UnityEngine.Random.State oldState = UnityEngine.Random.state;

        // Initialize the random state to given seed
        UnityEngine.Random.InitState(randomSeed);

        // Generate the random number based on available battle ID list
        int randomIndex = UnityEngine.Random.Range(0, bossBattleIDList.idList.Count);

        // Restore the old State so that Unity's random state is kept for another calculation in the future
        UnityEngine.Random.state = oldState;

        return bossBattleIDList.idList[randomIndex];
    }

    /// <summary>
    /// The same seed and tier always give the same elite battle. A tier above the highest is
    /// lowered to the highest, but nothing raises it. Tier must be at least 1, and the chosen tier
    /// must hold at least one ID.
    /// </summary>
    public string GetRandomEliteBattle(int randomSeed, int tier)
    {
        // Save the previous random State so that we can restore it at the end
        UnityEngine.Random.State oldState = UnityEngine.Random.state;

        // Initialize the random state to given seed
        UnityEngine.Random.InitState(randomSeed);

        // Check the tier of the boss
        if (EliteBattleIDList.Count < tier)
        {
            // if provided tier is higher than what exist, bring it down to its farthest tier
            tier = EliteBattleIDList.Count;
        }

        // Generate the random number based on available battle ID list
        int randomIndex = UnityEngine.Random.Range(0, eliteBattleIDList[tier - 1].idList.Count);

        // Restore the old State so that Unity's random state is kept for another calculation in the future
        UnityEngine.Random.state = oldState;

        return eliteBattleIDList[tier - 1].idList[randomIndex];
    }

    /// <summary>
    /// Unity cannot serialize a list of lists directly, so each tier's IDs are wrapped in this
    /// class.
    /// </summary>
    [Serializable]
    public class IDList
    {
        public List<string> idList = new List<string>();
    }

}
