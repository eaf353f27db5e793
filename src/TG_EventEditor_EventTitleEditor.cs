/*
 * Runs an editor panel that creates, renames, retags, re-biomes, clones and deletes events. It
 * keeps the event title starter lists, the event content JSON, the text content JSON and
 * eventDatabase in step with one another. Init builds one toggle per event type and must run
 * before either Show method. ShowTitleEditor_Create or ShowTitleEditor_Edit then sets
 * originalEventTitle, originalEventTypeList and state, which every later button handler reads as
 * the event being worked on. Each write parses the module's current asset text, edits the tree,
 * and saves it either through the base path or into the mod folder. In the mod case the module's
 * asset is replaced, so the next method that parses it sees the saved result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_EventEditor_EventTitleEditor : MonoBehaviour
{
	#region members
	
	/// <summary>
	/// CREATE makes the save path add a new event; EDIT makes it rename or retag the event held in
	/// originalEventTitle.
	/// </summary>
	public enum State{ CREATE, EDIT}
	public State state;
	
	/// <summary>
	/// Id of the event being edited, used as the key in every JSON and database lookup. It is set
	/// empty in create mode and updated after a rename so that later handlers follow the new id.
	/// </summary>
	private string originalEventTitle;
	
	/// <summary>
	/// Event types the event had when the panel opened. AddAndRemoveEventIDFromEventTitleJSON uses
	/// it to decide which starter arrays need the id removed.
	/// </summary>
	private List<TG_EventType> originalEventTypeList;
	
	[SerializeField] private TG_SO_EventDatabase eventDatabase;
	[SerializeField] private TG_JSONManager jsonManager;
	
	[Header("UI")]
	[SerializeField] private TG_TitleEditorBase titleEditorUI;
	[SerializeField] private Text eventTypeText;
	[SerializeField] private Transform eventToggleHolder;
	[SerializeField] private GameObject eventTogglePrefab;
	
	/// <summary>
	/// Holds one toggle per TG_EventType value; it is filled once per Init call.
	/// </summary>
	private List<TG_EventEditor_EventTitleEditor_Toggle> toggleList = new List<TG_EventEditor_EventTitleEditor_Toggle>();
	#endregion
	
	#region Accessors
	
	#endregion
	
	#region Unity callbacks
	
	/// <summary>
	/// Wires every panel button to its handler; the handlers act on whatever event the last Show
	/// call loaded.
	/// </summary>
	private void Start()
	{
		// setup ui events
		titleEditorUI.editButton.onClick.AddListener(
			()=> EditEvent()
			);
		
		titleEditorUI.changeTitleButton.onClick.AddListener(
			()=> titleEditorUI.ToggleTitleEditor(true)
			);
		titleEditorUI.saveTitleChangesButton.onClick.AddListener(
			()=> PrepareConfirmChangeTitleAndTag()
			);
		titleEditorUI.cancelTitleChangeButton.onClick.AddListener(
			()=> titleEditorUI.ToggleTitleEditor(false)
			);
		
		titleEditorUI.changeBiomeButton.onClick.AddListener(
			()=> ShowBiomeEditor()
			);
		titleEditorUI.saveBiomeChangeButton.onClick.AddListener(
			()=> ChangeBiome()
			);
		titleEditorUI.cancelBiomeChangeButton.onClick.AddListener(
			()=> titleEditorUI.ToggleBiomeEditor(false)
			);
		
		// If PrepareConfirmChangeTitleAndTag succeeds in create mode, AddNewTitle ends by calling
		// ShowTitleEditor_Edit, which sets state to EDIT. The check that follows then applies the
		// chosen biomes to the new id. If validation fails, state stays CREATE and no biome is
		// written.
		titleEditorUI.createButton.onClick.AddListener(
			()=> {PrepareConfirmChangeTitleAndTag(); if(state == State.EDIT) ChangeBiome();}
			);
		titleEditorUI.confirmButton.onClick.AddListener(
			()=> Confirm()
			);
		titleEditorUI.deleteButton.onClick.AddListener(
			()=> DeleteTitle()
			);
		titleEditorUI.cloneButton.onClick.AddListener(
			()=> CloneEvent()
			);
		// clear input field warning color on change
		titleEditorUI.titleInputField.onValueChanged.AddListener(
			(string a)=>{ titleEditorUI.titleInputField.image.color = Color.white;}
			);
	}
	#endregion
	
	#region Own methods
	
	/// <summary>
	/// Opens the biome picker preloaded with the biomes the database holds for the current event.
	/// </summary>
	public void ShowBiomeEditor()
	{
		titleEditorUI.ToggleBiomeEditor(true);

		TG_Event tgEvent = eventDatabase.GetEventWithIDFromPool_All(originalEventTitle);
		titleEditorUI.biomeHolder.AssignBiomes(tgEvent.biome);
	}
	
	/// <summary>
	/// Stores the callback used by EditEvent, then spawns the type toggles. Calling it again would
	/// add a second set of toggles.
	/// </summary>
	public void Init(Action<string> OnEditEventClick)
	{
		_OnEditEventClick = OnEditEventClick;
		
		SpawnEventTypeToggleList();
	}
	
	/// <summary>
	/// Resets the panel for a new event: the title field and type toggles are shown, edit, delete,
	/// clone and change-biome are hidden, and the biome list starts empty.
	/// </summary>
	public void ShowTitleEditor_Create(Action onClose)
	{
		state = State.CREATE;
		
		// ui
		titleEditorUI.ToggleTitleEditor(false);
		
		eventToggleHolder.gameObject.SetActive (false);
		eventTypeText.gameObject.SetActive(false);

		// buttons
		titleEditorUI.changeTitleButton.gameObject.SetActive(false);
		titleEditorUI.titleInputField.gameObject.SetActive(true);
		titleEditorUI.titleWarningText.gameObject.SetActive(true);

		// event type
		eventTypeText.gameObject.SetActive(true);
		eventToggleHolder.gameObject.SetActive (true);
		
		// biome
		titleEditorUI.ToggleBiomeEditor(false);
		titleEditorUI.biomeHolder.gameObject.SetActive(true);
		titleEditorUI.biomeHolder.AssignBiomes(new List<TG_Biome.Biome>());
		
		titleEditorUI.changeBiomeButton.gameObject.SetActive(false);
		
		titleEditorUI.editButton.gameObject.SetActive(false);
		titleEditorUI.deleteButton.gameObject.SetActive(false);
		
		titleEditorUI.createButton.gameObject.SetActive(true);	
		titleEditorUI.cloneButton.gameObject.SetActive(false);
		
		_OnClose = onClose;
		
		gameObject.SetActive(true);
		
		// local
		this.originalEventTitle = "";
		this.originalEventTypeList = new List<TG_EventType>();
		
		titleEditorUI.currentTitleText.text = "Current Title : <i>NEW</i>";
		titleEditorUI.titleInputField.text = "";
		
		// autoselect input field
		titleEditorUI.titleInputField.Select();
		titleEditorUI.titleInputField.ActivateInputField();
		// deselect all toggle
		foreach(TG_EventEditor_EventTitleEditor_Toggle t in toggleList )
		{
			t.toggle.isOn = false;
		}
	}
	
	/// <summary>
	/// Loads an existing event: its id becomes originalEventTitle and each toggle is switched on
	/// exactly when its type is in eventTypeList.
	/// </summary>
	public void ShowTitleEditor_Edit(string eventTitle, List<TG_EventType> eventTypeList, Action onClose)
	{
		state = State.EDIT;
		
		// ui
		// title
		titleEditorUI.ToggleTitleEditor(false);
		
		// biome editor false
		titleEditorUI.ToggleBiomeEditor(false);
		
		// event type
		eventToggleHolder.gameObject.SetActive (false);
		eventTypeText.gameObject.SetActive(false);

		// buttons
		titleEditorUI.editButton.gameObject.SetActive(true);
		titleEditorUI.deleteButton.gameObject.SetActive(true);
		
		titleEditorUI.createButton.gameObject.SetActive(false);
		titleEditorUI.cloneButton.gameObject.SetActive(true);
		
		_OnClose = onClose;
		
		gameObject.SetActive(true);
		
		// local
		this.originalEventTitle = eventTitle;
		// The caller's list is kept as the baseline; it is what
		// AddAndRemoveEventIDFromEventTitleJSON compares the toggles against.
		this.originalEventTypeList = eventTypeList;
		titleEditorUI.currentTitleText.text = "Current Title : "+ originalEventTitle;
		titleEditorUI.titleInputField.text = originalEventTitle;
		
		// check all toggle on that have that event type
		foreach(TG_EventEditor_EventTitleEditor_Toggle t in toggleList )
		{
			if(originalEventTypeList.Contains(t.eventType))
			{
				t.toggle.isOn = true;
			}
			else
			{
				t.toggle.isOn = false;
			}
		}
	}
	
	public void SpawnEventTypeToggleList()
	{
		// Creates toggles in the enum's declared order, so toggleList order matches TG_EventType
		// order.
		foreach(TG_EventType eventType in (TG_EventType[])Enum.GetValues(typeof(TG_EventType)))
		{
			var toggle = GameObject.Instantiate(eventTogglePrefab,eventToggleHolder).GetComponent<TG_EventEditor_EventTitleEditor_Toggle>();
			toggle.Init(eventType);
			toggleList.Add(toggle);
		}
	}
	
	/// <summary>
	/// Validates the typed title, then dispatches on state. On success it invokes the close
	/// callback and hides the title and type editors; on failure it only shows a warning.
	/// </summary>
	public void PrepareConfirmChangeTitleAndTag()
	{
		// check if text is null
		if(string.IsNullOrEmpty(titleEditorUI.titleInputField.text))
		{
			titleEditorUI.titleWarningText.text = "Title can't be empty!";
			titleEditorUI.titleInputField.image.color = Color.red;
			return;
		}
		
		// check if there is event with same id
		if(originalEventTitle != titleEditorUI.titleInputField.text && eventDatabase.CheckIfEventWithSameIDExist(titleEditorUI.titleInputField.text))
		{
			titleEditorUI.titleWarningText.text = "That title already exist!";
			titleEditorUI.titleInputField.image.color = Color.red;
			return;
		}
		titleEditorUI.titleInputField.image.color = Color.white;
		titleEditorUI.titleWarningText.text = "";
		
		// In create mode originalEventTitle is empty, so the duplicate check above always runs
		// against the database.
		if(state == State.CREATE)
		{
			AddNewTitle();
		}
		else if(state == State.EDIT)
		{
			ChangeTitleAndTag();
		}

		_OnClose?.Invoke();
		titleEditorUI.ToggleTitleEditor(false);
		
		eventToggleHolder.gameObject.SetActive (false);
		eventTypeText.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Writes the biome picker's selection both to the database event and to the event's "biome"
	/// array in event_content. The array holds the ids returned by TG_Biome.GetIDByBiome, in list
	/// order.
	/// </summary>
	public void ChangeBiome()
	{
		var eventContentAsset = TG_EventEditor.targetModule.event_content_Asset;
		var eventJson = JSON.Parse(eventContentAsset.text);

		var dialogAsset = TG_EventEditor.targetModule.dialogAsset;
		var textJson = JSON.Parse(dialogAsset.text);
		
		List<TG_Biome.Biome> biome = titleEditorUI.biomeHolder.GetBiomeList();
		TG_Event tgEvent = eventDatabase.GetEventWithIDFromPool_All(originalEventTitle);
		tgEvent.biome = biome;

		// In SimpleJSON this node is live inside eventJson, so setting "biome" on it changes the
		// tree that is saved below.
		var eventJson_event = eventJson["data"][originalEventTitle];

		var biomeArray = new JSONArray();
		foreach(TG_Biome.Biome biomeEntry in biome)
		{
			biomeArray.Add(TG_Biome.GetIDByBiome(biomeEntry));
		}
		eventJson_event["biome"] = biomeArray;
		
		// The base target saves through the asset itself. The mod target writes
		// json/event_content.json in the module's folder and then swaps the module's asset so
		// later parses use what was saved.
		if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
		{
			TG_EditorUtility.SaveTextFile_Base(eventContentAsset, eventJson.ToString());
		}
		else if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
		{
			string path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","event_content.json");
			string savedPath = TG_EditorUtility.SaveTextFile_Mod(path, eventJson.ToString());
			
			// update for tutorial
			TG_EventEditor.targetModule.event_content_Asset = new TextAsset(savedPath);
		}

		titleEditorUI.ToggleBiomeEditor(false);
	}

	/// <summary>
	/// Syncs the typed id into event_title's starter arrays and into the database type lists, and
	/// returns the types it registered. Only toggles that are on, or whose type was in
	/// originalEventTypeList, are visited. Each visited type is added to the returned list, and the
	/// switch picks that type's starter array.
	/// </summary>
	public List<TG_EventType> AddAndRemoveEventIDFromEventTitleJSON()
	{
		string id = titleEditorUI.titleInputField.text;
		var eventTitleAsset = TG_EventEditor.targetModule.event_title_Asset;
		var eventTitleJson = JSON.Parse(eventTitleAsset.text);
		JSONArray startersArray = null;

		List<TG_EventType> eventTypeList = new List<TG_EventType>();

		foreach(TG_EventEditor_EventTitleEditor_Toggle t in toggleList )
		{
			// check if its on or original contain the type
			if(t.toggle.isOn || originalEventTypeList.Contains(t.eventType))
			{
				switch(t.eventType)
				{
					case TG_EventType.RANDOM:
					startersArray = eventTitleJson["data"]["RANDOM_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.RANDOM);
					break;
					
					case TG_EventType.BATTLE:
					startersArray = eventTitleJson["data"]["BATTLE_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.BATTLE);
					break;
					
					case TG_EventType.BOSS:
					startersArray = eventTitleJson["data"]["BOSS_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.BOSS);
					break;
					
					case TG_EventType.STORY:
					startersArray = eventTitleJson["data"]["STORY_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.STORY);
					break;
					
					case TG_EventType.SHOP:
					startersArray = eventTitleJson["data"]["SHOP_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.SHOP);
					break;
					
					
					case TG_EventType.CAMPFIRE_REST:
					startersArray = eventTitleJson["data"]["CAMP_REST_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.CAMPFIRE_REST);
					break;
		
					case TG_EventType.CAMPFIRE_STUDY:
					startersArray = eventTitleJson["data"]["CAMP_STUDY_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.CAMPFIRE_STUDY);
					break;
						
					case TG_EventType.CAMPFIRE_TRAIN:
					startersArray = eventTitleJson["data"]["CAMP_TRAIN_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.CAMPFIRE_TRAIN);
					break;
					
					case TG_EventType.CAMPFIRE_SCAVENGE:
					startersArray = eventTitleJson["data"]["CAMP_SCAVENGE_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.CAMPFIRE_SCAVENGE);
					break;
					
					case TG_EventType.CAMPFIRE_GATHER:
					startersArray = eventTitleJson["data"]["CAMP_GATHER_EVENT_STARTERS"].AsArray;
					eventTypeList.Add(TG_EventType.CAMPFIRE_GATHER);
					break;
				}
				
				// For a toggle that is on, the first entry matching the old id is replaced by the
				// new one; with no match the id is appended. Example: original "A", typed "B",
				// array ["X","A"] becomes ["X","B"]; a new event "C" turns ["X"] into ["X","C"].
				if(t.toggle.isOn)
				{
					bool foundSame = false;
					for(int i=0;i<startersArray.Count;i+=1)
					{
						// if same id
						if(startersArray[i] == originalEventTitle)
						{
							startersArray[i] = id;
							foundSame = true;
							break;
						}
					}
					
					if(!foundSame)
					{
						// SimpleJSON's JSONArray indexer appends when the index is at or past
						// Count, so this adds a new last element.
						startersArray[startersArray.Count] = id;
					}
				}
				// original event type was here but this toggle state is off
				else if(!t.toggle.isOn)
				{
					// then remove
					for(int i=startersArray.Count-1; i>=0; i -= 1)
					{
						// if same id
						if(startersArray[i] == originalEventTitle)
						{
							startersArray.Remove(i);
						}
					}
				}
			}
		}

		if (TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
		{
			// save
			TG_EditorUtility.SaveTextFile_Base(eventTitleAsset,eventTitleJson.ToString());
		}
		else if (TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
		{
			// save
			string path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","event_title.json");
			string savedPath = TG_EditorUtility.SaveTextFile_Mod(path, eventTitleJson.ToString());
			
			// update for tutorial
			TG_EventEditor.targetModule.event_title_Asset = new TextAsset(savedPath);
		}
		
		// remove previous event type
		foreach(TG_EventType eventType in originalEventTypeList)
		{
			// remove from database
			eventDatabase.RemoveEventIDFromEventTypeList(originalEventTitle, eventType);
		}
		
		// add title to database for each checked option event type
		foreach(TG_EventType eventType in eventTypeList)
		{
			// need to check biome if battle
			if (eventType == TG_EventType.BATTLE)
			{
				// get biome from battle id
				List<TG_Biome.Biome> biomeFromBattle = null;

				TG_Event tgEvent = eventDatabase.GetEventWithIDFromPool_All(originalEventTitle);
				if (tgEvent != null && tgEvent.battle != null)
				{
					biomeFromBattle = eventDatabase.GetAllBiomesFromBattleID(tgEvent.battle._battleID);
				}
				else
				{
					biomeFromBattle = new List<TG_Biome.Biome>() { TG_Biome.Biome.NONE };
				}

				eventDatabase.AddEventIDToEventType(id,eventType, biomeFromBattle);
			}
			else
			{
				eventDatabase.AddEventIDToEventType(id,eventType, null);
			}
		}

		return eventTypeList;
	}
	
	/// <summary>
	/// Creates a brand-new event from the typed id. It registers a database event with default
	/// English title and dialog. It adds event_content and text_content entries keyed
	/// "&lt;id&gt;_title" and "&lt;id&gt;_dialog", saves both files and registers the starter
	/// types. Finally it reloads the panel in edit mode for the new id.
	/// </summary>
	public void AddNewTitle()
	{
		//text_content - need to generate

		var eventContentAsset = TG_EventEditor.targetModule.event_content_Asset;
		var eventContentJson = JSON.Parse(eventContentAsset.text);

		var dialogAsset = TG_EventEditor.targetModule.dialogAsset;
		var textContentJson = JSON.Parse(dialogAsset.text);

		// get id
		string id = titleEditorUI.titleInputField.text;

		// event for database
		var newTitleEvent = new TG_Event();
		newTitleEvent.event_id = id;
		newTitleEvent.title.AddContent(new TG_TextContent.ContentText("en", "default_title"));
		newTitleEvent.dialog.AddContent(new TG_TextContent.ContentText("en", "default_dialog"));
		// generate an empty passage for it
		eventDatabase.AddEventPassage(newTitleEvent);


		// create content id
		string titleKey = id + "_title";
		string textKey = id + "_dialog";

		// event_content - create
		eventContentJson["data"][id]["title"]["type"] = "mod";
		eventContentJson["data"][id]["title"]["key"] = titleKey;

		eventContentJson["data"][id]["dialog"]["type"] = "mod";
		eventContentJson["data"][id]["dialog"]["key"] = textKey;

		// text_content - create
		textContentJson["data"][titleKey]["en"] = "default_title";

		textContentJson["data"][textKey]["en"] = "default_dialog";
		
		// save
		if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
		{
			TG_EditorUtility.SaveTextFile_Base(dialogAsset,textContentJson.ToString());
			TG_EditorUtility.SaveTextFile_Base(eventContentAsset, eventContentJson.ToString());
		}
		else if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
		{
			string path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","text_content.json");
			string savedPath = TG_EditorUtility.SaveTextFile_Mod(path, textContentJson.ToString());

			// update for tutorial
			TG_EventEditor.targetModule.dialogAsset = new TextAsset(savedPath);

			path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","event_content.json");
			savedPath = TG_EditorUtility.SaveTextFile_Mod(path, eventContentJson.ToString());
			
			// update for tutorial
			TG_EventEditor.targetModule.event_content_Asset = new TextAsset(savedPath);
		}

		// event title
		// remame id and save type 
		List<TG_EventType> eventTypeList = AddAndRemoveEventIDFromEventTitleJSON();
		
		// update text content editor
		jsonManager.ModifyTextContent_Mod(titleKey,"default_title","en");
		jsonManager.ModifyTextContent_Mod(textKey,"default_dialog","en");
		
		// refresh ui
		ShowTitleEditor_Edit(id, eventTypeList, _OnClose);
	}
	
	/// <summary>
	/// Renames the current event to the typed id and syncs its tags. Text keys of type "mod" are
	/// moved to id-based names, and the event's content entry moves to the new key. Choice targets
	/// in every other event are then repointed, and the panel state is updated to the new id.
	/// </summary>
	public void ChangeTitleAndTag()
	{
		// update title
		string id = titleEditorUI.titleInputField.text;
		// update event title pool and update title with same id to new name
		// remame id and save type 
		
		List<TG_EventType> eventTypeList = AddAndRemoveEventIDFromEventTitleJSON();

		var tgEvent = eventDatabase.GetEventWithIDFromPool_All(originalEventTitle);
		// update tg event id
		tgEvent.event_id = id;

		// json data
		var eventJson = JSON.Parse(TG_EventEditor.targetModule.event_content_Asset.text);
		var textJson = JSON.Parse(TG_EventEditor.targetModule.dialogAsset.text);
		
		// if new id is different
		if(originalEventTitle != id)
		{
			// if event exist
			if(eventJson["data"][originalEventTitle] != null)
			{
				// copy data			
				var oldData = eventJson["data"][originalEventTitle];

				// get the title and key and dialog key
				// update text content if its not base
				var titleNode = oldData["title"];
				// Only "mod" texts are re-keyed; other types keep their key unchanged. Each
				// re-keyed text is copied to the new key, removed from the old one, and switched
				// in jsonManager and on the database event.
				if (titleNode["type"] == "mod")
				{
					string oldKey_Title = titleNode["key"];
					string newKey_Title = id + "_title";
					
					// create - copy to new key
					var titleTextNode = textJson["data"][oldKey_Title];
					textJson["data"][newKey_Title] = titleTextNode;
					
					// destroy
					textJson["data"].Remove(oldKey_Title);
					
					// update passage
					jsonManager.SwitchTextContent_Mod(oldKey_Title,newKey_Title);
					
					titleNode["key"] = newKey_Title;
					tgEvent.title.m_TranslationKey = newKey_Title;
				}
				
				var dialogNode = oldData["dialog"];
				if (dialogNode["type"] == "mod")
				{
					string oldKey_Dialog = dialogNode["key"];
					string newKey_Dialog = id + "_dialog";
					
					// create - copy to new key
					var dialogTextNode = textJson["data"][oldKey_Dialog];
					textJson["data"][newKey_Dialog] = dialogTextNode;
					
					// destroy
					textJson["data"].Remove(oldKey_Dialog);

					// update passage
					jsonManager.SwitchTextContent_Mod(oldKey_Dialog, newKey_Dialog);
					
					dialogNode["key"] = newKey_Dialog;
					tgEvent.dialog.m_TranslationKey = newKey_Dialog;
				}

				// Choices are renumbered from 1: renaming to "cave" gives choice ids
				// "cave_choice_1", "cave_choice_2" and so on. Each "mod" choice dialog gets the
				// same string as its text key, and the database event is told the old and new key.
				if (oldData["choice"] != null)
				{
					// loop choice
					for (int i = 0; i < oldData["choice"].Count; i += 1)
					{
						// rename choice id 
						oldData["choice"][i]["choice_id"] = id + "_choice_" + (i+1);
						// check if choice dialog exist
						if (oldData["choice"][i]["dialog"]["type"] == "mod")
						{
							string oldKey_Dialog = oldData["choice"][i]["dialog"]["key"];
							string newKey_Dialog = id + "_choice_" + (i+1);
					
							// duplicate to new key
							var dialogTextNode = textJson["data"][oldKey_Dialog];
							textJson["data"][newKey_Dialog] = dialogTextNode;
					
							// destroy
							textJson["data"].Remove(oldKey_Dialog);
					
							// update passage
							jsonManager.SwitchTextContent_Mod(oldKey_Dialog,newKey_Dialog);
							
							oldData["choice"][i]["dialog"]["key"] = newKey_Dialog;

							tgEvent.ChangeChoiceID(oldKey_Dialog, newKey_Dialog);
						}
					}
				}

				// then set For new event
				eventJson["data"][id] = oldData;
				// then erase old event
				eventJson["data"].Remove(originalEventTitle);
			}
		}
		
		// save content
		if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
		{
			TG_EditorUtility.SaveTextFile_Base(TG_EventEditor.targetModule.dialogAsset, textJson.ToString());
			TG_EditorUtility.SaveTextFile_Base(TG_EventEditor.targetModule.event_content_Asset, eventJson.ToString());
		}
		else if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
		{
			string path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","text_content.json");
			string savedPath = TG_EditorUtility.SaveTextFile_Mod(path, textJson.ToString());

			// update for tutorial
			TG_EventEditor.targetModule.dialogAsset = new TextAsset(savedPath);

			path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","event_content.json");
			savedPath = TG_EditorUtility.SaveTextFile_Mod(path, eventJson.ToString());
			
			// update for tutorial
			TG_EventEditor.targetModule.event_content_Asset = new TextAsset(savedPath);
		}
		
		// now go through all events and change all choice target id to new one
		ChangeAllChoiceTargetEventID (originalEventTitle, id);
		
		// update
		originalEventTitle = id;
		originalEventTypeList = eventTypeList;
		titleEditorUI.currentTitleText.text = "Current Title : "+ originalEventTitle;
	}
	
	/// <summary>
	/// Duplicates the current event under "&lt;id&gt; - copy", for example "cave" becomes "cave -
	/// copy". If the database already holds that id, it only logs and does nothing.
	/// </summary>
	public void CloneEvent()
	{
		string event_id = originalEventTitle+" - copy";
		var id = event_id;
		
		// check if there is event with same id
		if(eventDatabase.GetEventWithIDFromPool_All(event_id) == null)
		{
			// clone
			// start with title and type
			// remame id and save type 
			string sourceTitle = originalEventTitle;
			titleEditorUI.titleInputField.text = id;
			originalEventTitle = id;
			AddAndRemoveEventIDFromEventTitleJSON();
			originalEventTitle = sourceTitle;
			titleEditorUI.titleInputField.text = sourceTitle;

			var tgEvent = eventDatabase.GetEventWithIDFromPool_All(originalEventTitle);
			
			// json data
			var eventJson = JSON.Parse(TG_EventEditor.targetModule.event_content_Asset.text);
			var textJson = JSON.Parse(TG_EventEditor.targetModule.dialogAsset.text);
			
			// if event exist
			if(eventJson["data"][originalEventTitle] != null)
			{
				// The database copy is made only when the source has an event_content entry, so
				// the database and JSON gain the copy together.
				TG_Event newEvent = new TG_Event();
				newEvent.event_id = id;
				newEvent.CopyEvent(tgEvent);

				eventDatabase.AddEventPassage(newEvent);

				// copy data			
				var oldData = JSON.Parse(eventJson["data"][originalEventTitle].ToString());
				
				// get the title and key and dialog key
				// update text content if its not base
				var titleNode = oldData["title"];
				// Unlike a rename, the source text keys are kept; the text node is stored under
				// the new key as well, and jsonManager copies rather than switches the entry.
				if (titleNode["type"] == "mod")
				{
					string oldKey_Title = titleNode["key"];
					string newKey_Title = id + "_title";
					
					//// get old text content
					var t = textJson["data"][oldKey_Title];
					//// create with new content to json
					textJson["data"][newKey_Title] = t;
					//// refresh ui
					jsonManager.CopyTextContent_Mod(oldKey_Title,newKey_Title);
					//// allocate new key for event
					titleNode["key"] = newKey_Title;

					newEvent.title.m_TranslationKey = newKey_Title;
				}
				
				var dialogNode = oldData["dialog"];
				if (dialogNode["type"] == "mod")
				{
					string oldKey_Dialog = dialogNode["key"];
					string newKey_Dialog = id + "_dialog";
					
					//// get old text content
					var t = textJson["data"][oldKey_Dialog];
					//// create with new content to json
					textJson["data"][newKey_Dialog] = t;
					//// refresh ui
					jsonManager.CopyTextContent_Mod(oldKey_Dialog,newKey_Dialog);
					//// allocate new key for event
					dialogNode["key"] = newKey_Dialog;

					newEvent.dialog.m_TranslationKey = newKey_Dialog;
				}

				if (oldData["choice"] != null)
				{
					// loop choice
					for (int i = 0; i < oldData["choice"].Count; i += 1)
					{
						// rename choice id 
						oldData["choice"][i]["choice_id"] = id + "_choice_" + (i+1);
						// check if choice dialog exist
						if (oldData["choice"][i]["dialog"]["type"] == "mod")
						{
							string oldKey_Dialog = oldData["choice"][i]["dialog"]["key"];
							string newKey_Dialog = id + "_choice_" + (i+1);
					
							//// get old text content
							var t = textJson["data"][oldKey_Dialog];
							//// create with new content to json
							textJson["data"][newKey_Dialog] = t;
							//// refresh ui
							jsonManager.CopyTextContent_Mod(oldKey_Dialog,newKey_Dialog);
							//// allocate new key for event
							oldData["choice"][i]["dialog"]["key"] = newKey_Dialog;

							// Assumes newEvent.eventChoices, copied from the source event, has the
							// same order as the JSON choice array, since both are indexed by i.
							newEvent.eventChoices[i].choiceDialog.ChangeTranslationKey(newKey_Dialog);
						}
					}
				}
				
				// then set
				eventJson["data"][id] = oldData;
			}

			// save content
			if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
			{
				TG_EditorUtility.SaveTextFile_Base(TG_EventEditor.targetModule.dialogAsset, textJson.ToString());
				TG_EditorUtility.SaveTextFile_Base(TG_EventEditor.targetModule.event_content_Asset, eventJson.ToString());
			}
			else if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
			{
				string path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","text_content.json");
				string savedPath = TG_EditorUtility.SaveTextFile_Mod(path, textJson.ToString());
	
				// update for tutorial
				TG_EventEditor.targetModule.dialogAsset = new TextAsset(savedPath);
				
				path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","event_content.json");
				savedPath = TG_EditorUtility.SaveTextFile_Mod(path, eventJson.ToString());
				
				// update for tutorial
				TG_EventEditor.targetModule.event_content_Asset = new TextAsset(savedPath);
			}
			
			// done!
			_OnClose?.Invoke();
			
		}
		else
		{
			// event with same id detected
			Debug.Log("event with same name already exist!");
		}

	}
	
	// change all choice target event after id is changed 
	public void ChangeAllChoiceTargetEventID(string oldEventID,string newEventID)
	{
		var eventJson = JSON.Parse(TG_EventEditor.targetModule.event_content_Asset.text);
		// going threw all event
		foreach (KeyValuePair<string, JSONNode> eventEntry in eventJson["data"])
		{
			var eventEntry_event = eventEntry.Value;
			// check if event has choice
			if(eventEntry_event["choice"] != null)
			{
				// Records whether this event had any match, so the database event is only touched
				// when its JSON changed.
				bool changeFlag = false;
				
				for (int i = 0; i < eventEntry_event["choice"].Count; i += 1)
				{
					// go threw each choice
					JSONNode eventEntry_event_choice = eventEntry_event["choice"][i];
					
					// go threw each target event
					for (int j = 0; j < eventEntry_event_choice["target_events"].Count; j += 1)
					{
						JSONNode eventEntry_event_choice_target = eventEntry_event_choice["target_events"][j];
						// change if there is old id
						if (eventEntry_event_choice_target["target_event_id"] == oldEventID)
						{
							eventEntry_event_choice_target["target_event_id"] = newEventID;
							changeFlag = true;
						}
					}
				}

				// if true - change in pool
				if (changeFlag)
				{
					eventDatabase.GetEventWithIDFromPool_All(eventEntry.Key).ChangeTargetEventID(oldEventID,newEventID);
				}
			}
		}

		// save
		if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
		{
			TG_EditorUtility.SaveTextFile_Base(TG_EventEditor.targetModule.event_content_Asset, eventJson.ToString());
		}
		else if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
		{
			string path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","event_content.json");
			string savedPath = TG_EditorUtility.SaveTextFile_Mod(path, eventJson.ToString());
			
			// update for tutorial
			TG_EventEditor.targetModule.event_content_Asset = new TextAsset(savedPath);
		}
	}
	
	/// <summary>
	/// Deletes the current event. For each original type it strips every matching entry from that
	/// type's starter array and from the database type list. It then deletes the database passage
	/// and saves event_title. It removes the event_content entry and saves that file, and finally
	/// closes the panel.
	/// </summary>
	public void DeleteTitle()
	{
		// remove from json first
		var eventTitleAsset = TG_EventEditor.targetModule.event_title_Asset;
		var eventTitleJson = JSON.Parse(eventTitleAsset.text);
		JSONArray startersArray = null;

		foreach (TG_EventType eventType in originalEventTypeList)
		{
			switch(eventType)
			{
				case TG_EventType.RANDOM:
				startersArray = eventTitleJson["data"]["RANDOM_EVENT_STARTERS"].AsArray;
				break;
				
				case TG_EventType.BATTLE:
				startersArray = eventTitleJson["data"]["BATTLE_EVENT_STARTERS"].AsArray;
				break;
				
				case TG_EventType.BOSS:
				startersArray = eventTitleJson["data"]["BOSS_EVENT_STARTERS"].AsArray;
				break;
				
				case TG_EventType.STORY:
				startersArray = eventTitleJson["data"]["STORY_EVENT_STARTERS"].AsArray;
				break;
				
				case TG_EventType.SHOP:
				startersArray = eventTitleJson["data"]["SHOP_EVENT_STARTERS"].AsArray;
				break;
				
				
				case TG_EventType.CAMPFIRE_REST:
				startersArray = eventTitleJson["data"]["CAMP_REST_EVENT_STARTERS"].AsArray;
				break;
	
				case TG_EventType.CAMPFIRE_STUDY:
				startersArray = eventTitleJson["data"]["CAMP_STUDY_EVENT_STARTERS"].AsArray;
				break;
					
				case TG_EventType.CAMPFIRE_TRAIN:
				startersArray = eventTitleJson["data"]["CAMP_TRAIN_EVENT_STARTERS"].AsArray;
				break;
				
				case TG_EventType.CAMPFIRE_SCAVENGE:
				startersArray = eventTitleJson["data"]["CAMP_SCAVENGE_EVENT_STARTERS"].AsArray;
				break;
				
				case TG_EventType.CAMPFIRE_GATHER:
				startersArray = eventTitleJson["data"]["CAMP_GATHER_EVENT_STARTERS"].AsArray;
				break;
			}

			// Iterates backwards so removals by index do not skip entries.
			for(int i=startersArray.Count-1; i>=0; i -= 1)
			{
				// if same id
				if(startersArray[i] == originalEventTitle)
				{
					startersArray.Remove(i);
				}
			}

			eventDatabase.RemoveEventIDFromEventTypeList(originalEventTitle,eventType);
		}

		// remove event id from database
		eventDatabase.DeleteEventPassageByEventID(originalEventTitle);
		

		// save
		if (TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
		{
			// save
			TG_EditorUtility.SaveTextFile_Base(eventTitleAsset, eventTitleJson.ToString());
		}
		else if (TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
		{
			// save
			string path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","event_title.json");
			string savedPath = TG_EditorUtility.SaveTextFile_Mod(path, eventTitleJson.ToString());

			// update for tutorial
			TG_EventEditor.targetModule.event_title_Asset = new TextAsset(savedPath);
		}
		
		// second event content data
		var eventContentAsset = TG_EventEditor.targetModule.event_content_Asset;
		var eventContentJson = JSON.Parse(eventContentAsset.text);
		eventContentJson["data"].Remove(originalEventTitle);
		
		if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
		{
			TG_EditorUtility.SaveTextFile_Base(eventContentAsset, eventContentJson.ToString());
		}
		else if(TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
		{
			string path = Path.Combine(TG_EventEditor.targetModule.mod_folderPath,"json","event_content.json");
			string savedPath = TG_EditorUtility.SaveTextFile_Mod(path, eventContentJson.ToString());
			
			// update for tutorial
			TG_EventEditor.targetModule.event_content_Asset = new TextAsset(savedPath);
		}
		
		// close 
		_OnClose?.Invoke();
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Closes the panel without writing anything; edits are already saved by the other handlers.
	/// </summary>
	public void Confirm()
	{
		// close 
		_OnClose?.Invoke();
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Passes the current event id to the callback stored by Init and then hides this panel.
	/// </summary>
	public void EditEvent()
	{
		_OnEditEventClick?.Invoke(originalEventTitle);
		
		gameObject.SetActive(false);
	}
	#endregion

	public TG_EventEditor_EventTitleEditor()
	{
	}

	public Action<String> _OnEditEventClick;

	public Action _OnClose;
}
