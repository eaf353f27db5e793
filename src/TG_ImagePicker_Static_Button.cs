/*
 * Picker button that stores its image ID and shows a static sprite in its Image.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TG_ImagePicker_Static_Button : TG_ImagePickerButton
{
    public Image buttonImage;

    public void InitButton(string id, Sprite sprite)
    {
        InitImageID(id);
        buttonImage.sprite = sprite;
    }
}
