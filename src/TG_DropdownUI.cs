/*
 * Wraps a UI Dropdown: PopulateDropdown replaces its options, and each selection change passes the
 * new index to the callback given to Init, if one is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_DropdownUI : MonoBehaviour
{
	public Dropdown dropdown;

	public Action<int> _OnSelectDropdownIndexAction;

	public void Awake()
	{
		// The lambda ignores its argument because OnValueChanged rereads dropdown.value.
		dropdown.onValueChanged.AddListener((int a) => { OnValueChanged(); });
	}

	public void Init(System.Action<int> onSelectDropdownIndexAction)
	{
		_OnSelectDropdownIndexAction = onSelectDropdownIndexAction;
	}

	public void PopulateDropdown(List<string> dropdownStringList)
	{
		dropdown.ClearOptions();
		dropdown.AddOptions(dropdownStringList);
	}

	public void OnValueChanged()
	{
		if (_OnSelectDropdownIndexAction != null)
		{
			_OnSelectDropdownIndexAction(dropdown.value);
		}
	}
}
