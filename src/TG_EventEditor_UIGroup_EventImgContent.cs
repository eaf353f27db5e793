/*
 * Lets the user pick an event image from the image database and previews it in a frame. The chosen
 * ID and sprite form the committed selection. Hovering a picker button previews another sprite for
 * the moment, and leaving the button restores the committed one through ShowCurrentPreviewImage.
 * Picker buttons are pooled and refreshed from the database each time the picker opens. An empty
 * ID means no image, which hides both the frame and the preview.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_EventEditor_UIGroup_EventImgContent : TG_EventEditor_UIGroup
{
    public TG_SO_ImageDatabase imageDatabase;

    public Image editorFrameObject;
    public Image editorPreviewImage;

    [Space(5)]
    //Image Picker Static
    public GameObject imagePickerObject;
    public Transform imagePickerButtonsHolder;
    public GameObject imagePickerButtonPrefab;
    public TG_ImagePickerButton imagePickerButtonSetEmpty;

    /// <summary>
    /// Pool of picker buttons reused across openings; entries past the database's current size are
    /// hidden, not destroyed.
    /// </summary>
    private List<TG_ImagePicker_Static_Button> imagePickerStaticButtonList = new List<TG_ImagePicker_Static_Button>();

    /// <summary>
    /// The committed selection; an empty chosenImageId means no image, and ShowCurrentPreviewImage
    /// restores the preview from these two fields.
    /// </summary>
    private Sprite chosenImageSprite;
    private string chosenImageId = "";

    protected override void Awake()
    {
        base.Awake();
        //Static
        imagePickerButtonSetEmpty.InitImageID("");
        // The set-empty button previews no image on hover, restores the committed image on exit,
        // and clears the selection on click.
        imagePickerButtonSetEmpty.mouseEnterAction = (a) => PreviewEmptyImage();
        imagePickerButtonSetEmpty.mouseExitAction = () => ShowCurrentPreviewImage();
        imagePickerButtonSetEmpty.mouseClickAction = (a) => RemoveImage();
    }

    public void InitEditorContent(string imageID)
    {
        if (!string.IsNullOrEmpty(imageID))
        {
            editorFrameObject.gameObject.SetActive(true);
            editorPreviewImage.gameObject.SetActive(true);

            // Stores the looked-up sprite as the committed selection; an empty or null ID instead
            // clears it and hides the frame and the preview.
            Sprite imageSprite = imageDatabase.GetEventSpriteByID(imageID);
            chosenImageSprite = imageSprite;
            chosenImageId = imageID;
        }
        else
        {
            editorFrameObject.gameObject.SetActive(false);
            editorPreviewImage.gameObject.SetActive(false);
            chosenImageSprite = null;
            chosenImageId = "";
        }
    }

    public void PreviewEmptyImage()
    {
        editorFrameObject.gameObject.SetActive(false);
        editorPreviewImage.gameObject.SetActive(false);
    }

    public void ShowCurrentPreviewImage()
    {
        if (!string.IsNullOrEmpty(chosenImageId))
        {
            editorFrameObject.gameObject.SetActive(true);
            editorPreviewImage.gameObject.SetActive(true);
            editorPreviewImage.sprite = chosenImageSprite;
        }
        else
        {
            editorFrameObject.gameObject.SetActive(false);
            editorPreviewImage.gameObject.SetActive(false);
        }
    }

    public void SpawnImageButtons()
    {
        //Get All Sprites
        int index = 0;
        foreach (TG_SO_ImageDatabase.SpriteGroup spriteGroup in imageDatabase.GetAllEventSpriteGroupList())
        {
            TG_ImagePicker_Static_Button imagePickerStaticButtonScript;
            //If Button Does Not Exist -> Create a new
            if (imagePickerStaticButtonList.Count <= index)
            {
                GameObject newButtonGO = GameObject.Instantiate(imagePickerButtonPrefab, imagePickerButtonsHolder);
                imagePickerStaticButtonScript = newButtonGO.GetComponent<TG_ImagePicker_Static_Button>();
                imagePickerStaticButtonList.Add(imagePickerStaticButtonScript);

                //INIT BEHAVIOUR
                imagePickerStaticButtonScript.mouseEnterAction = PreviewStaticImageByIDOnButtonHover;
                imagePickerStaticButtonScript.mouseExitAction = ShowCurrentPreviewImage;
                imagePickerStaticButtonScript.mouseClickAction = ChangeSelectedEventImage;
            }
            else
            {
                imagePickerStaticButtonList[index].gameObject.SetActive(true);
                imagePickerStaticButtonScript = imagePickerStaticButtonList[index];
            }
            //INIT BULK
            imagePickerStaticButtonScript.InitButton(spriteGroup.ID, spriteGroup.sprite);
            index++;
        }

        // Hides leftovers; e.g. 5 pooled buttons and 3 sprite groups hides buttons 3 and 4.
        HideImagePickerStaticButtonListFromIndex(index);

    }

    public void HideImagePickerStaticButtonListFromIndex(int index)
    {
        for (int i = index; i < imagePickerStaticButtonList.Count; i++)
        {
            imagePickerStaticButtonList[i].gameObject.SetActive(false);
        }
    }

    public void PreviewStaticImageByIDOnButtonHover(string ID)
    {
        if (!string.IsNullOrEmpty(ID))
        {
            editorFrameObject.gameObject.SetActive(true);
            editorPreviewImage.gameObject.SetActive(true);

            // Changes only the displayed sprite, not chosenImageSprite, so the mouse-exit handler
            // can restore the committed image.
            Sprite imageSprite = imageDatabase.GetEventSpriteByID(ID);
            editorPreviewImage.sprite = imageSprite;
        }
        else
        {
            editorFrameObject.gameObject.SetActive(false);
            editorPreviewImage.gameObject.SetActive(false);
        }
    }

    public void ChangeSelectedEventImage(string ID)
    {
        // An empty ID clears the selection, the same as RemoveImage.
        if (!string.IsNullOrEmpty(ID))
        {
            Sprite imageSprite = imageDatabase.GetEventSpriteByID(ID);
            chosenImageId = ID;
            chosenImageSprite = imageSprite;
        }
        else
        {
            chosenImageId = "";
            chosenImageSprite = null;
        }

        ShowCurrentPreviewImage();
    }

    public override void TogglePreviewVisibility(bool visible)
    {
        // With no chosen image, the preview stays hidden even when visible is true.
        if (!string.IsNullOrEmpty(chosenImageId))
        {
            editorFrameObject.gameObject.SetActive(visible);
            editorPreviewImage.gameObject.SetActive(visible);
        }
        else
        {
            editorFrameObject.gameObject.SetActive(false);
            editorPreviewImage.gameObject.SetActive(false);
        }
    }

    //COLLECTION Editor => Image Content
    public void ToggleImagePickerVisibility(bool visible)
    {
        imagePickerObject.gameObject.SetActive(visible);
        if (visible)
        {
            // Buttons are rebuilt on every opening, so the picker reflects the database's current
            // sprite groups.
            SpawnImageButtons();
            ShowCurrentPreviewImage();
        }
    }


    public void RemoveImage()
    {
        chosenImageId = "";
        chosenImageSprite = null;
        ShowCurrentPreviewImage();
    }

    public string GetImageID()
    {
        // Returns an empty string when no image is chosen.
        return chosenImageId;
    }
}
