/*
 * Picker button that shows a Spine skeleton instead of a sprite, scaled to fit the button's
 * RectTransform and looping one animation. InitButton stores the ID through the base class.
 * ChangeSkeletonData then swaps the data asset, re-initializes the graphic, measures the skeleton
 * bounds and sets a uniform scale.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TG_ImagePicker_Anim_Button : TG_ImagePickerButton
{
    public Transform skeletonObjectTransform;
    public SkeletonDataAsset currentSkeletonDataAsset;
    public SkeletonGraphic skeletonGraphic;

    public void InitButton(string id, SkeletonDataAsset skeletonDataAsset)
    {
        InitImageID(id);
        ChangeSkeletonData(skeletonDataAsset);

    }
    public void ChangeSkeletonData(SkeletonDataAsset skeletonDataAsset)
    {
        currentSkeletonDataAsset = skeletonDataAsset;
        skeletonGraphic.skeletonDataAsset = currentSkeletonDataAsset;
        skeletonGraphic.Initialize(true);
        float boundsWidth = 0;
        float boundsHeight = 0;
        float x;
        float y;
        float[] vertexBuffer = new float[0];
        skeletonGraphic.Skeleton.GetBounds(out x, out y, out boundsWidth, out boundsHeight, ref vertexBuffer);
        float width = boundsWidth / currentSkeletonDataAsset.scale;
        float height = boundsHeight / currentSkeletonDataAsset.scale;
        float realScale = currentSkeletonDataAsset.scale / 0.01f;

        float boxWidth = GetComponent<RectTransform>().sizeDelta.x;
        float boxHeight = GetComponent<RectTransform>().sizeDelta.y;

        // The asset scale cancels out, leaving box size × 0.01 / bounds size. A 200-wide box with
        // 4-unit-wide bounds gives 0.5, and 0.425 after the 0.85 margin below.
        float scaledSizeX = boxWidth / width / realScale;
        float scaledSizeY = boxHeight / height / realScale;

        scaledSizeX *= 0.85f;
        scaledSizeY *= 0.85f;

        float finalSize = 1f;

        // The smaller factor wins, so both width and height fit inside the box.
        if (scaledSizeX > scaledSizeY)
            finalSize = scaledSizeY;
        else
            finalSize = scaledSizeX;

        skeletonObjectTransform.localScale = new Vector3(finalSize, finalSize, skeletonObjectTransform.localScale.z);
        // Plays the last entry of the skeleton data's animation array, looping on track 0.
        string animName = currentSkeletonDataAsset.GetSkeletonData(false).Animations.Items[currentSkeletonDataAsset.GetSkeletonData(false).Animations.Items.Length - 1].Name;
        skeletonGraphic.AnimationState.SetAnimation(0, animName, true);

    }
}
