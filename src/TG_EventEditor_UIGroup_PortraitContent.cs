/*
 * Drives a portrait picker in an event editor. It keeps a committed selection, made of an ID and a
 * type tag of "static" or "anim", with the matching sprite or skeleton data looked up in
 * imageDatabase. A preview area shows that selection as either a UI Image or a Spine render
 * texture. InitEditorContent loads a saved selection and fills a pooled grid of picker buttons
 * from the database. Hover callbacks preview an entry for the moment, mouse-exit callbacks restore
 * the committed selection through ShowCurrentPreviewImage, and click callbacks commit a new one,
 * which callers read back through GetImageType and GetImageID.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using TigerForge;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;

public class TG_EventEditor_UIGroup_PortraitContent : TG_EventEditor_UIGroup
{
    public TG_SO_ImageDatabase imageDatabase;

    public Image editorPreviewImage;
    public RawImage editorPreviewSpineRenderTexture;
    [SerializeField]
    private TG_SpineViewer m_SpineViewer;
    /// <summary>
    /// Depth buffer bits passed to the render texture created in InitSpineViewer.
    /// </summary>
    [SerializeField, Header("Spine Animations")]
    private int m_RenderTextureDepth = 16;
    /// <summary>
    /// Owned by this component; any previous texture is released before a new one replaces it.
    /// </summary>
    private RenderTexture m_RenderTexture = null;
    private bool spineIsInitialized = false;

    [Space(5)]
    public GameObject imagePickerObject;
    public ToggleGroup imageTypeToggleGroup;
    public Toggle imageTypeToggle_Anim;
    public Toggle imageTypeToggle_Static;
    public Transform imagePickerButtonsHolder;
    public GameObject imagePickerStaticButtonPrefab;
    public GameObject imagePickerAnimButtonPrefab;
    public TG_ImagePickerButton imagePickerButtonSetEmpty;
    public TG_ImagePickerButton imagePickerButtonSetCurrent;
    [SerializeField] private Sprite currentCommanderSprite;

    /// <summary>
    /// Pools of spawned picker buttons, reused by index and hidden when surplus; this class never
    /// destroys them.
    /// </summary>
    private List<TG_ImagePicker_Static_Button> imagePickerStaticButtonList = new List<TG_ImagePicker_Static_Button>();
    private List<TG_ImagePicker_Anim_Button> imagePickerAnimButtonList = new List<TG_ImagePicker_Anim_Button>();

    //Set the flag values
    string chosenImageId = "";
    string chosenImageType = ""; // either "anim" or "static"


    //Set the preview items' values
    Sprite chosenImageSprite = null;
    /// <summary>
    /// Apart from the commander ID, committing one kind of image nulls the other kind's asset.
    /// </summary>
    SkeletonDataAsset chosenSkeletonDataAsset = null;

    protected override void Awake()
    {
        base.Awake();


        //Set listener to anim toggle to spawn static or anim buttons
        imageTypeToggle_Anim.onValueChanged.AddListener(OnImageTypeAnimToggleButtonClicked);

        //Set button functions
        imagePickerButtonSetEmpty.InitImageID("");
        imagePickerButtonSetEmpty.mouseEnterAction = (a) => { PreviewEmptyImage(); };
        imagePickerButtonSetEmpty.mouseExitAction = ShowCurrentPreviewImage;
        imagePickerButtonSetEmpty.mouseClickAction = (a) => { RemoveImage(); };

        // This ID is the sentinel that ShowCurrentPreviewImage and the ChangeSelected methods
        // treat specially.
        imagePickerButtonSetCurrent.InitImageID("special_current_commander");
        imagePickerButtonSetCurrent.mouseEnterAction = (a) => { PreviewCurrentCommanderImageOnButtonHover(); };
        imagePickerButtonSetCurrent.mouseExitAction = ShowCurrentPreviewImage;
        imagePickerButtonSetCurrent.mouseClickAction = (a) => { ChangeSelectedImageToCurrentCommander(); };

        // Runs as a coroutine, so the Spine camera has no target texture until the end of the
        // first frame.
        StartCoroutine(InitSpineViewer());
    }

    //Init Spine
    public IEnumerator InitSpineViewer()
    {
        // This is the only way I know to let UI finish transforming before initializing,
        // since I need to know the exact width and height of the button,
        // and creating new render texture before then will just produce low resolution images
        yield return new WaitForEndOfFrame();

        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
        }
        // Width and height are truncated to int, e.g. a 255.7 by 300.2 rect gives a 255 by 300
        // texture.
        m_RenderTexture = new RenderTexture((int)editorPreviewSpineRenderTexture.rectTransform.rect.width, (int)editorPreviewSpineRenderTexture.rectTransform.rect.height, m_RenderTextureDepth, RenderTextureFormat.ARGB32);
        // Point filtering keeps the rendered pixels unsmoothed when the texture is displayed.
        m_RenderTexture.filterMode = FilterMode.Point;
        m_RenderTexture.Create();
        editorPreviewSpineRenderTexture.texture = m_RenderTexture;

        // The viewer's camera renders into the same texture the RawImage displays.
        m_SpineViewer.Camera.targetTexture = m_RenderTexture;

        m_SpineViewer.Enable();

        spineIsInitialized = true;
    }

    //Responsible for toggling image/animpreview based on toggle
    public override void TogglePreviewVisibility(bool visible)
    {
        if (chosenImageType == "static")
        {
            if (!string.IsNullOrEmpty(chosenImageId))
            {
                editorPreviewImage.gameObject.SetActive(visible);
            }
            else
            {
                editorPreviewImage.gameObject.SetActive(false);
            }
            editorPreviewSpineRenderTexture.gameObject.SetActive(false);
        }
        else if (chosenImageType == "anim")
        {
            editorPreviewSpineRenderTexture.gameObject.SetActive(visible);
            editorPreviewImage.gameObject.SetActive(false);
        }
        else
        {
            editorPreviewImage.gameObject.SetActive(false);
            editorPreviewSpineRenderTexture.gameObject.SetActive(false);
        }
    }

    //Responsible for toggling image picker
    public void ToggleImagePickerVisibility(bool visible)
    {
        // Opening the picker resets the preview to the committed selection, dropping any leftover
        // hover preview.
        imagePickerObject.gameObject.SetActive(visible);

        if (visible)
        {
            ShowCurrentPreviewImage();
        }
    }


    //Initalize
    public void InitEditorContent(string portraitTypeTag, string imageID)
    {
        if (portraitTypeTag == "static")
        {
            // Setting isOn can fire the anim-toggle listener and spawn buttons; the explicit
            // SpawnImageButtons call below runs either way.
            imageTypeToggle_Anim.isOn = false;
            imageTypeToggle_Static.isOn = true;

            editorPreviewSpineRenderTexture.gameObject.SetActive(false);
            editorPreviewImage.gameObject.SetActive(true);

            SpawnImageButtons("static");

            chosenSkeletonDataAsset = null;

            if (!string.IsNullOrEmpty(imageID))
            {
                // The sprite is looked up once here and cached, so later previews of the committed
                // image do not query the database again.
                Sprite image = imageDatabase.GetPortraitSpriteByID(imageID);
                chosenImageSprite = image;
                chosenImageId = imageID;
                chosenImageType = portraitTypeTag;
                ShowCurrentPreviewImage();
            }
            else
            {
                chosenImageSprite = null;
                chosenImageId = "";
                chosenImageType = "";
                ShowCurrentPreviewImage();
            }
        }
        else if (portraitTypeTag == "anim")
        {
            imageTypeToggle_Anim.isOn = true;
            imageTypeToggle_Static.isOn = false;

            editorPreviewImage.gameObject.SetActive(false);

            SpawnImageButtons("anim");

            chosenImageSprite = null;

            if (!string.IsNullOrEmpty(imageID))
            {
                // The skeleton asset is cached the same way the static branch caches its sprite.
                SkeletonDataAsset image = imageDatabase.GetSkeletonDataByID(imageID);
                chosenSkeletonDataAsset = image;
                chosenImageId = imageID;
                chosenImageType = portraitTypeTag;
                ShowCurrentPreviewImage();
            }
            else
            {
                chosenSkeletonDataAsset = null;
                chosenImageId = "";
                chosenImageType = "";
                ShowCurrentPreviewImage();
            }
        }
    }

    //Preview image by type
    public void ShowCurrentPreviewImage()
    {
        if (chosenImageId == "special_current_commander")
        {
            editorPreviewImage.gameObject.SetActive(true);
            editorPreviewSpineRenderTexture.gameObject.SetActive(false);

            editorPreviewImage.sprite = currentCommanderSprite;
            editorPreviewImage.color = Color.white;
            editorPreviewImage.SetNativeSize();
        }

        //Preview image
        else if (chosenImageType == "static")
        {
            editorPreviewImage.gameObject.SetActive(true);
            editorPreviewSpineRenderTexture.gameObject.SetActive(false);

            if (chosenImageSprite != null)
            {
                editorPreviewImage.sprite = chosenImageSprite;
                editorPreviewImage.color = Color.white;
                editorPreviewImage.SetNativeSize();
            }
            else
            {
                // A clear colour hides a stale sprite without deactivating the image.
                editorPreviewImage.color = Color.clear;
            }
        }

        //Preview anim
        else if (chosenImageType == "anim")
        {
            editorPreviewImage.gameObject.SetActive(false);
            editorPreviewSpineRenderTexture.gameObject.SetActive(true);

            if (chosenSkeletonDataAsset != null)
            {
                // The skeleton asset is handed to the viewer every time this runs, including on
                // every mouse exit.
                m_SpineViewer.ChangeSkeletonDataAsset(chosenSkeletonDataAsset);
                editorPreviewSpineRenderTexture.color = Color.white;
            }
            else
            {
                editorPreviewSpineRenderTexture.color = Color.clear;
            }
        }

        //Preview none
        else
        {
            editorPreviewImage.gameObject.SetActive(false);
            editorPreviewSpineRenderTexture.gameObject.SetActive(false);
        }
    }

    //Spawn buttons related to image or animation
    public void OnImageTypeAnimToggleButtonClicked(bool isOn)
    {
        if (isOn) { SpawnImageButtons("anim"); }
        else { SpawnImageButtons("static"); }
    }

    /// <summary>
    /// Fills the shared holder with one button per database entry of the given kind, reusing pooled
    /// buttons by index. With 5 anim buttons pooled and 3 skeleton groups, indices 0 to 2 are
    /// re-initialised, 3 and 4 are hidden, and every static button is hidden; with 7 groups, 2 new
    /// buttons are instantiated. Other tags do nothing.
    /// </summary>
    public void SpawnImageButtons(string portraitTypeTag)
    {
        if (portraitTypeTag == "anim")
        {
            int skeletonCount = 0;

            //Generate skeletons and skeleton button list
            foreach (TG_SO_ImageDatabase.SkeletonDataGroup skeletonDataGroup in imageDatabase.GetAllSkeletonDataGroupList())
            {
                TG_ImagePicker_Anim_Button skeletonItem;

                //Add new item to pool if the current item amount is over current object amount
                if (imagePickerAnimButtonList.Count <= skeletonCount)
                {
                    GameObject imagePicker = Instantiate(imagePickerAnimButtonPrefab, imagePickerButtonsHolder);
                    skeletonItem = imagePicker.GetComponent<TG_ImagePicker_Anim_Button>();
                    imagePickerAnimButtonList.Add(skeletonItem);

                    skeletonItem.mouseEnterAction = PreviewSpineImageByIDOnButtonHover;
                    skeletonItem.mouseExitAction = ShowCurrentPreviewImage;
                    skeletonItem.mouseClickAction = ChangeSelectedAnimSpine;
                }
                else
                {
                    imagePickerAnimButtonList[skeletonCount].gameObject.SetActive(true);
                    skeletonItem = imagePickerAnimButtonList[skeletonCount];
                }

                // Re-initialised on every pass so a reused button takes the current database entry
                // at this index.
                skeletonItem.InitButton(skeletonDataGroup.ID, skeletonDataGroup.skeletonData);
                skeletonCount++;
            }

            //Hide additional buttons that are not used
            HideImagePickerAnimButtonListFromIndex(skeletonCount);
            // The other kind's pool is hidden entirely, so only one kind shows in the holder.
            HideImagePickerStaticButtonListFromIndex(0);
        }
        else if (portraitTypeTag == "static")
        {
            // Same pooling as the anim branch, driven by the portrait sprite groups.
            int spriteCount = 0;
            //Generate sprites and sprite button list
            foreach (TG_SO_ImageDatabase.SpriteGroup spriteGroup in imageDatabase.GetAllPortraitSpriteGroupList())
            {
                TG_ImagePicker_Static_Button imageItem;

                //Add new item to pool if the current item amount is over current object amount
                if (imagePickerStaticButtonList.Count <= spriteCount)
                {
                    GameObject imagePicker = Instantiate(imagePickerStaticButtonPrefab, imagePickerButtonsHolder);
                    imageItem = imagePicker.GetComponent<TG_ImagePicker_Static_Button>();
                    imagePickerStaticButtonList.Add(imageItem);

                    imageItem.mouseEnterAction = PreviewStaticImageByIDOnButtonHover;
                    imageItem.mouseExitAction = ShowCurrentPreviewImage;
                    imageItem.mouseClickAction = ChangeSelectedStaticImage;
                }
                else
                {
                    imagePickerStaticButtonList[spriteCount].gameObject.SetActive(true);
                    imageItem = imagePickerStaticButtonList[spriteCount];
                }

                imageItem.InitButton(spriteGroup.ID, spriteGroup.sprite);
                spriteCount++;
            }

            //Hide additional buttons that are not used
            HideImagePickerStaticButtonListFromIndex(spriteCount);
            HideImagePickerAnimButtonListFromIndex(0);
        }
    }

    //Hide Sprite Buttons from index
    public void HideImagePickerStaticButtonListFromIndex(int index)
    {
        for (int i = index; i < imagePickerStaticButtonList.Count; i++)
        {
            imagePickerStaticButtonList[i].gameObject.SetActive(false);
        }
    }

    //Hide Spine Buttons from index
    public void HideImagePickerAnimButtonListFromIndex(int index)
    {
        for (int i = index; i < imagePickerAnimButtonList.Count; i++)
        {
            imagePickerAnimButtonList[i].gameObject.SetActive(false);
        }
    }

    //Preview current commander image on button hover
    public void PreviewCurrentCommanderImageOnButtonHover()
    {
        editorPreviewSpineRenderTexture.gameObject.SetActive(false);
        editorPreviewImage.gameObject.SetActive(true);

        Sprite image = currentCommanderSprite;
        editorPreviewImage.sprite = image;
        editorPreviewImage.color = Color.white;
        editorPreviewImage.SetNativeSize();
    }

    //Preview static image on hover
    public void PreviewStaticImageByIDOnButtonHover(string ID)
    {
        editorPreviewSpineRenderTexture.gameObject.SetActive(false);
        editorPreviewImage.gameObject.SetActive(true);

        // An empty ID blanks the image with a clear colour instead of hiding it.
        if (!string.IsNullOrEmpty(ID))
        {
            Sprite image = imageDatabase.GetPortraitSpriteByID(ID);
            editorPreviewImage.sprite = image;
            editorPreviewImage.color = Color.white;
            editorPreviewImage.SetNativeSize();
        }
        else
        {
            editorPreviewImage.color = Color.clear;
        }
        
    }

    //Preview spine image on hover
    public void PreviewSpineImageByIDOnButtonHover(string ID)
    {
        editorPreviewSpineRenderTexture.gameObject.SetActive(true);
        editorPreviewImage.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(ID))
        {
            // Hover switches the viewer's skeleton; on mouse exit, ShowCurrentPreviewImage
            // switches it back only if an anim asset is committed.
            SkeletonDataAsset spineAsset = imageDatabase.GetSkeletonDataByID(ID);
            editorPreviewSpineRenderTexture.color = Color.white;
            m_SpineViewer.ChangeSkeletonDataAsset(spineAsset);
        }
        else
        {
            editorPreviewSpineRenderTexture.color = Color.clear;
        }

        
    }

    //Change selected image to current commander
    public void ChangeSelectedImageToCurrentCommander()
    {
        if (imageTypeToggle_Anim.isOn)
        {
            ChangeSelectedAnimSpine("special_current_commander");
        }
        else if (imageTypeToggle_Static.isOn)
        {
            ChangeSelectedStaticImage("special_current_commander");
        }
            
    }

    //Change the current selected image / animation
    public void ChangeSelectedStaticImage(string ID)
    {
        if (!string.IsNullOrEmpty(ID))
        {
            chosenImageId = ID;
            chosenImageType = "static";

            if (ID != "special_current_commander")
            {
                Sprite image = imageDatabase.GetPortraitSpriteByID(ID);
                chosenImageSprite = image;
                chosenSkeletonDataAsset = null;
            }
        }
        else
        {
            chosenImageId = "";
            chosenImageType = "";
            chosenImageSprite = null;
            chosenSkeletonDataAsset = null;
        }

        ShowCurrentPreviewImage();
        
    }

    /// <summary>
    /// Anim counterpart of ChangeSelectedStaticImage, with the same commander and empty-ID rules.
    /// </summary>
    public void ChangeSelectedAnimSpine(string ID)
    {
        if (!string.IsNullOrEmpty(ID))
        {
            chosenImageId = ID;
            chosenImageType = "anim";

            if (ID != "special_current_commander")
            {
                SkeletonDataAsset image = imageDatabase.GetSkeletonDataByID(ID);
                chosenSkeletonDataAsset = image;
                chosenImageSprite = null;
            }
        }
        else
        {
            chosenImageId = "";
            chosenImageType = "";
            chosenImageSprite = null;
            chosenSkeletonDataAsset = null;
        }

        ShowCurrentPreviewImage();
    }

    //Get Image Type
    public string GetImageType()
    {
        return chosenImageType;
    }
    //Preview empty image
    public void PreviewEmptyImage()
    {
        editorPreviewSpineRenderTexture.color = Color.clear;
        editorPreviewImage.color = Color.clear;
    }
    /// <summary>
    /// Clears the committed selection, so the refreshed preview hides both widgets.
    /// </summary>
    public void RemoveImage()
    {
        chosenImageId = "";
        chosenImageType = "";
        chosenImageSprite = null;
        chosenSkeletonDataAsset = null;
        ShowCurrentPreviewImage();
    }
    /// <summary>
    /// Empty when no image is committed; may also be the commander sentinel.
    /// </summary>
    public string GetImageID()
    {
        return chosenImageId;
    }
}
