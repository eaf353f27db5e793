/*
 * Relic condition that holds when the active scene's name, without path, equals m_SceneName under
 * case-sensitive string comparison.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "IsOnScene", menuName = "Data/Relic/Condition/IsOnScene")]
public class TG_SO_RC_IsOnScene : TG_SO_RelicCondition
{
    [SerializeField] private string m_SceneName;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        return SceneManager.GetActiveScene().name == m_SceneName;
    }
}
