/*
 * Runs one ability's life cycle for its user. UpdateDefault is called per frame: it adds the frame
 * time to a shared timer, asks the ability data whether its requirements hold, and then starts,
 * updates or ends the data's effects. An optional VFX object is spawned once under the user and is
 * shown only while the effects run. The invoked flag and the timer have public setters, and
 * StartEffects is handed this controller.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[System.Serializable]
public class TG_AbilityController {
    private Transform m_AbilityUserTransform;
    [ReadOnly][SerializeField] private TG_SO_Ability m_Data;
    [ReadOnly][SerializeField] private bool m_IsAbilityInvoked;
    [ReadOnly][SerializeField] private float m_LastTimeSinceAbilityInvoked;
    [ReadOnly][SerializeField] private GameObject m_SpawnedAbilityVfx;

    #region ------------- PROPERTIES -------------
    public TG_SO_Ability Data { get => m_Data; private set => m_Data = value; }
    public bool IsAbilityInvoked { get => m_IsAbilityInvoked; set => m_IsAbilityInvoked = value; }
    public float LastTimeSinceAbilityInvoked { get => m_LastTimeSinceAbilityInvoked; set => m_LastTimeSinceAbilityInvoked = value; }
    #endregion

    #region ------------- INIT -------------
    public TG_AbilityController(TG_SO_Ability data, Transform abilityUserTransform) {
        m_AbilityUserTransform = abilityUserTransform;
        Data = data;
        IsAbilityInvoked = false;
        LastTimeSinceAbilityInvoked = 0f;

        if (Data.AbilityVfx) {
            // Passing worldPositionStays false keeps the prefab's local offset relative to the
            // user. The instance stays hidden until the effects start.
            GameObject vfx = GameObject.Instantiate(Data.AbilityVfx, abilityUserTransform, false);
            vfx.SetActive(false);
            m_SpawnedAbilityVfx = vfx;
        }
    }
    #endregion

    #region ------------- REQUIREMENTS AND/OR EFFECTS -------------
    public void UpdateDefault(TG_IHaveAbilities abilityUser) {
        // After construction this class never resets the timer; only the data's requirement check
        // reads it here.
        LastTimeSinceAbilityInvoked += Time.deltaTime;

        if (Data.IsRequirementsMeets(abilityUser, LastTimeSinceAbilityInvoked)) {
            // This method never sets IsAbilityInvoked to true. Moving on to UpdateEffects depends
            // on StartEffects or other code setting the flag.
            if (!IsAbilityInvoked) {
                Data.StartEffects(abilityUser, this);
                
                if (m_SpawnedAbilityVfx) {
                    m_SpawnedAbilityVfx.SetActive(true);
                }
            } else {
                Data.UpdateEffects(abilityUser);
            }
        } else {
            if (IsAbilityInvoked) {
                EndAbility(abilityUser);
            }
        }
    }

    public void EndAbility(TG_IHaveAbilities abilityUser) {
        Data.EndEffects(abilityUser);
        IsAbilityInvoked = false;

        if (m_SpawnedAbilityVfx) {
            m_SpawnedAbilityVfx.SetActive(false);
        }
    }
    #endregion
}
