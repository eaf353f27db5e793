/*
 * Shows one suggestion string and forwards clicks to _mouseClickAction, which the search bar
 * replaces each time it assigns a string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sirenix;
using Sirenix.OdinInspector;

public class TG_EventEditor_SearchListButton : MonoBehaviour
{
    public Button button;
    public Text buttonText; 

    public System.Action _mouseClickAction;

    public void OnMouseClick()
    {
        if(_mouseClickAction != null)
        {
            _mouseClickAction.Invoke();
        }
    }

    private void Start()
    {
        button.onClick.AddListener(delegate { OnMouseClick();  });
    }

    public void AssignString(string searchString)
    {
        buttonText.text = searchString; 
    }

}
