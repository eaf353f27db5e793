/*
 * Runs the panel for creating, renaming, uploading and deleting a mod module.
 * ShowModuleEditor_Create or ShowModuleEditor_Edit must be called first, because they set the
 * state and originalModuleTitle that every later action uses. That title serves as both the
 * database ID and the folder name under Application.dataPath. The OK and create buttons share one
 * validation step, which then either builds a new module folder from the templates and registers
 * it, or renames the existing folder and its mod data. Deletion waits for a confirmation dialog.
 * EditModule hands the title to the callback given to Init and hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sirenix;
using Sirenix.OdinInspector;
using SimpleJSON;
using System.IO;
using NiceJson;
using MyTools.SimpleFileBroswer;

public class TG_EventEditor_ModuleEditor : MonoBehaviour
{
    /// <summary>
    /// Set by whichever Show method ran last; PrepareConfirmChangeTitleAndTag reads it to choose
    /// between adding and renaming.
    /// </summary>
    public State state;
    [SerializeField] private TG_SO_ModulesDatabase moduleDatabase;
    /// <summary>
    /// The title the panel was opened with, empty in create mode until AddNewModule sets it.
    /// Upload, rename, delete and the edit callback all use it as the folder name and database ID.
    /// </summary>
    private string originalModuleTitle; 

    [Header("UI")]
    [SerializeField] private Text currentModuleTitleText;
    [SerializeField] private Text editModuleNameText;
    [SerializeField] private InputField moduleTitleInputField;
    [SerializeField] private Text moduleTitleWarningText;
    [SerializeField] private Button moduleChangeNameOKButton;
    [SerializeField] private Button moduleChangeNameCancelButton;
    [SerializeField] private Button changeModuleNameButton;
    [SerializeField] private Button confirmButton;
    [SerializeField] private Button editModuleButton;
    [SerializeField] private Button deleteModuleButton;
    [SerializeField] private Button createModuleButton;
    [SerializeField] private Button uploadModuleButton;

    /// <summary>
    /// Receives the module title when EditModule runs; it stays null until Init is called, and
    /// EditModule then only hides the panel.
    /// </summary>
    public Action<string> _OnEditModuleClick;
    /// <summary>
    /// Replaced on every Show call and invoked by Confirm and DeleteModule.
    /// </summary>
    public Action _OnClose;

    //--------------------

    //TEMPLATES
    public TextAsset template_scenarioAsset; 
    /// <summary>
    /// Content copied into every new module: the text templates are written verbatim, while the mod
    /// data template is parsed and renamed first.
    /// </summary>
    public TextAsset template_event_content_Asset;
    public TextAsset template_event_title_Asset;
    public TextAsset template_dialogAsset;
    public TextAsset template_modData;
    public Texture2D template_modCoverImage;

    //--------------------

    private void Start()
    {
        // The rename OK button and the create button both go through the same validation; state
        // decides what happens next.
        editModuleButton.onClick.AddListener(delegate { EditModule(); });
        changeModuleNameButton.onClick.AddListener(delegate { ToggleModuleNameEditor(true); });
        moduleChangeNameOKButton.onClick.AddListener(delegate { PrepareConfirmChangeTitleAndTag(); });
        moduleChangeNameCancelButton.onClick.AddListener(delegate { ToggleModuleNameEditor(false); });
        createModuleButton.onClick.AddListener(delegate { PrepareConfirmChangeTitleAndTag(); });
        uploadModuleButton.onClick.AddListener(delegate { UploadModuleToWorkshop(); });
        confirmButton.onClick.AddListener(delegate { Confirm(); });
        deleteModuleButton.onClick.AddListener(delegate { PrepareToDeleteModule(); });
        // Any typing clears the red error tint that validation may have set.
        moduleTitleInputField.onValueChanged.AddListener(delegate (string a) { moduleTitleInputField.image.color = Color.white; });
    }

    public void Init(Action<string> OnEditModuleClick)
    {
        _OnEditModuleClick = OnEditModuleClick;
    }

    public void ShowModuleEditor_Create(Action onClose)
    {
        // ToggleModuleNameEditor(false) hides the title field and warning text, so create mode
        // shows them again below and hides the rename button.
        state = State.CREATE; 
        ToggleModuleNameEditor(false);
        changeModuleNameButton.gameObject.SetActive(false);
        moduleTitleInputField.gameObject.SetActive(true);
        moduleTitleWarningText.gameObject.SetActive(true);
        editModuleButton.gameObject.SetActive(false);
        deleteModuleButton.gameObject.SetActive(false); 
        createModuleButton.gameObject.SetActive(true);
        _OnClose = onClose;
        gameObject.SetActive(true);
        originalModuleTitle = ""; 
        currentModuleTitleText.text = "Current Title : <i>NEW</i>";
        moduleTitleInputField.text = "";
        // Focuses the empty field so the user can type the new title at once.
        moduleTitleInputField.ActivateInputField();
        moduleTitleInputField.Select();


    }

    public void ShowModuleEditor_Edit(string moduleTitle, Action onClose)
    {
        state = State.EDIT; 
        ToggleModuleNameEditor(false);
        editModuleButton.gameObject.SetActive(true);
        deleteModuleButton.gameObject.SetActive(true); 
        createModuleButton.gameObject.SetActive(false);

        // The base-game module can be opened but not deleted: its delete button is disabled when
        // the title matches basegameModule.modName.
        if (moduleTitle == moduleDatabase.basegameModule.modName)
        {
            deleteModuleButton.interactable = false; 
        }
        else
        {
            deleteModuleButton.interactable = true; 
        }

        _OnClose = onClose;
        gameObject.SetActive(true);
        // The input is prefilled with the current title so a rename starts from it.
        originalModuleTitle = moduleTitle; 
        currentModuleTitleText.text = "Current Title : " + originalModuleTitle;
        moduleTitleInputField.text = originalModuleTitle;
    }

    /// <summary>
    /// The rename button and the name editor controls are shown in opposite states, so only one of
    /// them is visible at a time; opening the editor also clears any earlier error.
    /// </summary>
    public void ToggleModuleNameEditor(bool visible)
    {
        editModuleNameText.gameObject.SetActive(visible);
        moduleTitleInputField.gameObject.SetActive(visible);
        moduleTitleWarningText.gameObject.SetActive(visible);
        moduleChangeNameOKButton.gameObject.SetActive(visible);
        moduleChangeNameCancelButton.gameObject.SetActive(visible);
        changeModuleNameButton.gameObject.SetActive(!visible);
        if (visible)
        {
            moduleTitleInputField.image.color = Color.white;
            moduleTitleWarningText.text = "";
        }
    }

    public void PrepareConfirmChangeTitleAndTag()
    {
        // Checks run in order, empty first and then duplicate. Either failure tints the field red,
        // shows a warning and returns with the editor still open.
        if (string.IsNullOrEmpty(moduleTitleInputField.text))
        {
            moduleTitleWarningText.text = "Title can't be empty!";
            moduleTitleInputField.image.color = Color.red;
            return; 
        }

        if (moduleDatabase.CheckIfModuleWithSameIDExists(moduleTitleInputField.text))
        {
            moduleTitleWarningText.text = "That title already exist!";
            moduleTitleInputField.image.color = Color.red;
            return;
        }

        moduleTitleInputField.image.color = Color.white;
        moduleTitleWarningText.text = "";

        if (state == State.CREATE)
        {
            AddNewModule();
        }
        else if(state == State.EDIT)
        {
            ChangeModuleTitle();
        }

        // Runs after either action; in create mode EditModule has already deactivated the panel by
        // this point.
        ToggleModuleNameEditor(false);
    }

    public void UploadModuleToWorkshop()
    {
        // For a title such as "MyMod" the folder is dataPath/module_ModPath/MyMod, and the same
        // title is passed as the upload name.
        string folderPath = Path.Combine(Application.dataPath, TG_FileDirectoryManager.module_ModPath, originalModuleTitle); 
        TG_SteamWorkshopManager.UploadModInFolderToSteam(originalModuleTitle, folderPath);
    }


    /// <summary>
    /// Creates the module folder tree, writes each template file, builds a matching in-memory
    /// TG_SO_Module, registers it and then opens it for editing.
    /// </summary>
    public void AddNewModule()
    {
        string newModuleTitle = moduleTitleInputField.text;

        // Set before anything else so that EditModule at the end passes the new title to the
        // callback.
        originalModuleTitle = newModuleTitle;
        string newModuleFolderPath = Path.Combine(Application.dataPath, TG_FileDirectoryManager.module_ModPath, newModuleTitle);
        Directory.CreateDirectory(newModuleFolderPath);

        //SETUP IMAGE FOLDERS
        Directory.CreateDirectory(Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.image_folderPath)); 
        Directory.CreateDirectory(Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.image_charaPortraitPath));
        // An empty file whose name tells users where to place their custom images.
        File.WriteAllText(Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.image_charaPortraitPath, "PUT YOUR CUSTOM CHARA PORTRAITS HERE"), "");
        Directory.CreateDirectory(Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.image_eventBGPath));
        File.WriteAllText(Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.image_eventBGPath, "PUT YOUR CUSTOM EVENT BG HERE"), "");

        //SETUP JSON FOLDERS

        Directory.CreateDirectory(Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.json_folderPath));

        //SETUP MODDATABASE DATA 
        TG_SO_Module moduleAsset = ScriptableObject.CreateInstance<TG_SO_Module>();
        moduleAsset.modName = newModuleTitle; 
        // Stores the absolute path under Application.dataPath.
        moduleAsset.mod_folderPath = newModuleFolderPath;

        //SETUP A NEW MOD DATA

        string newModDataFilePath = Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.json_ModDataPath);

        // The template is parsed with SimpleJSON and data.mod_name is overwritten. The result is
        // then reparsed with NiceJson only to pretty-print it, and that one string is used both
        // for the file and for the in-memory TextAsset so the two match.
        JSONNode modDataJson = JSON.Parse(template_modData.text);
        modDataJson["data"]["mod_name"] = newModuleTitle;
        string savedJsonModDataString = NiceJson.JsonNode.ParseJsonString(modDataJson.ToString()).ToJsonPrettyPrintString();
        File.WriteAllText(newModDataFilePath, savedJsonModDataString);
        TextAsset newModData = new TextAsset(savedJsonModDataString);
        moduleAsset.mod_data = newModData;

        //SETUP A NEW EVENT CONTENT
        string newJsonFolderPath = Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.json_folderPath);

        // Each template is written to disk and also wrapped in a new TextAsset, so the registered
        // module holds the same text without reading the files back.
        File.WriteAllText(Path.Combine(newJsonFolderPath, TG_FileDirectoryManager.json_ContentPath), template_event_content_Asset.text);
        moduleAsset.event_content_Asset = new TextAsset(template_event_content_Asset.text); 

        File.WriteAllText(Path.Combine(newJsonFolderPath, TG_FileDirectoryManager.json_ScenarioPath), template_scenarioAsset.text);
        moduleAsset.scenarioAsset = new TextAsset(template_scenarioAsset.text);

        File.WriteAllText(Path.Combine(newJsonFolderPath, TG_FileDirectoryManager.json_TitlePath), template_event_title_Asset.text);
        moduleAsset.event_title_Asset = new TextAsset(template_event_title_Asset.text); 

        File.WriteAllText(Path.Combine(newJsonFolderPath, TG_FileDirectoryManager.json_DialogPath), template_dialogAsset.text);
        moduleAsset.dialogAsset = new TextAsset(template_dialogAsset.text); 

        //SETUP MOD COVER IMAGE
        string modCoverImagePath = Path.Combine(newModuleFolderPath, TG_FileDirectoryManager.mod_modCoverPath);

        // The cover is encoded to PNG, written, then read back into a new texture; LoadImage
        // resizes that 512x512 texture to the PNG's real size.
        byte[] imageBinaries = template_modCoverImage.EncodeToPNG(); 
        File.WriteAllBytes(modCoverImagePath, imageBinaries);
        if (File.Exists(modCoverImagePath))
        {
            byte[] imageData = File.ReadAllBytes(modCoverImagePath);
            Texture2D _texture = new Texture2D(512, 512);
            _texture.LoadImage(imageData);
            moduleAsset.mod_cover_image = _texture; 
        }


        // Registers the module, then EditModule hands the new title to the editor callback and
        // hides the panel.
        moduleDatabase.AddModule_Mod(moduleAsset);

        EditModule();
        
    }

    public void ChangeModuleTitle()
    {
        string newModuleTitle = moduleTitleInputField.text;
        // Looks up the entry by the old title, before any renaming.
        TG_SO_Module moduleToBeChanged = moduleDatabase.GetModuleByID_Mod(originalModuleTitle);


        moduleToBeChanged.modName = newModuleTitle;
        string moduleFolderPath = Path.Combine(Application.dataPath, TG_FileDirectoryManager.module_ModPath);
        // The in-memory name and path change before Directory.Move runs, so if the move throws,
        // for example because the target folder exists, the entry keeps the new values.
        moduleToBeChanged.mod_folderPath = Path.Combine(moduleFolderPath, newModuleTitle);



        //Change Folder Name
        string oldModuleFolderPath = Path.Combine(Application.dataPath, TG_FileDirectoryManager.module_ModPath, originalModuleTitle);
        string newModuleFolderPath = Path.Combine(Application.dataPath, TG_FileDirectoryManager.module_ModPath, newModuleTitle);
        // This moves the whole folder, so every file inside it now lives under the new title.
        Directory.Move(oldModuleFolderPath, newModuleFolderPath); 

        //Change Json Array name inside the json file
        JSONNode modDataJson = JSON.Parse(moduleToBeChanged.mod_data.text);
        modDataJson["data"]["mod_name"] = newModuleTitle;
        string newJson = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(moduleToBeChanged.mod_folderPath, "mod_data.json"), modDataJson.ToString());
        moduleToBeChanged.mod_data = new TextAsset(newJson);

        //Display new name in UI
        currentModuleTitleText.text = "Current Title : " + newModuleTitle;
    }

    public void PrepareToDeleteModule()
    {
        // Nothing is deleted here; DeleteModule runs only from the confirmation dialog's assigned
        // action.
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext", ""));
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(delegate { DeleteModule(); }, true, null);
    }

    public void DeleteModule()
    {
        // Removes the database entry, then deletes the folder and everything in it (recursive),
        // hides the panel and calls the close callback without a null check.
        moduleDatabase.RemoveModuleByID_Mod(originalModuleTitle);
        Directory.Delete(Path.Combine(Application.dataPath, TG_FileDirectoryManager.module_ModPath, originalModuleTitle), true);
        gameObject.SetActive(false);
        _OnClose.Invoke();
    }


    public void Confirm()
    {
        // Only closes the panel; the create and rename actions have already written their changes
        // to disk.
        if(_OnClose != null)
        {
            _OnClose.Invoke();
        }

        gameObject.SetActive(false); 
    }

    public void EditModule()
    {
        // Does not call _OnClose, unlike Confirm.
        if(_OnEditModuleClick != null)
        {
            _OnEditModuleClick.Invoke(originalModuleTitle); 
        }

        gameObject.SetActive(false); 
    }


    /// <summary>
    /// CREATE adds a new module on OK; EDIT renames the one named by originalModuleTitle.
    /// </summary>
    public enum State
    {
        CREATE,
        EDIT
    }


}
