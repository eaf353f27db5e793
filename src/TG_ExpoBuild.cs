/*
 * Defines a singleton with idle and confirmation timer settings and notification UI references,
 * but Awake destroys the object as soon as it wakes. The override does not call the base Awake,
 * and none of the fields are read by the code here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class TG_ExpoBuild : MyTools_GenericSingleton<TG_ExpoBuild>
{
    [SerializeField, Header("Timer Setting")]
    private float idleTimer;
    
    private float idleTimerCounter;
    
    [SerializeField]
    private float confirmationTimer;
    
    private float confirmationTimerCounter;
    
    [SerializeField, Header("UI Reference")]
    private GameObject notificationUI;
    
    [SerializeField]
    private Text notificationText;
    
    [SerializeField]
    private Button confirmationButton;

    [Header("Others")]
    private Vector3 lastMousePos;

    public override void Awake()
    {
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
    }
}
