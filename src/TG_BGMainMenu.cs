/*
 * Shows an animated Spine commander on the main menu background by rendering a TG_SpineViewer
 * camera into a RenderTexture that a RawImage displays. Start picks the path: with a skeleton
 * asset set, it loads the asset and starts the InitSpineViewer coroutine; without one, it hides
 * the image and disables the viewer.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TG_BGMainMenu : MonoBehaviour
{
	[SerializeField] RawImage commanderSpineImage;
	[SerializeField] SkeletonDataAsset skeletonDataAsset;

	[SerializeField]
	TG_SpineViewer m_SpineViewer;
	[Header("Spine Animations")]
	[SerializeField]
	int m_RenderTextureDepth = 16;

	RenderTexture m_RenderTexture;

	void Start()
	{
		InitSpine();
	}

	void InitSpine()
	{
		if (skeletonDataAsset != null)
		{
			m_SpineViewer.ChangeSkeletonDataAsset(skeletonDataAsset);
			StartCoroutine(InitSpineViewer());
		}
		else
		{
			commanderSpineImage.gameObject.SetActive(false);
			m_SpineViewer.Disable();
		}
	}
	
	public IEnumerator InitSpineViewer()
	{
		// Waits until the end of the frame before reading the RawImage rect, whose width and
		// height set the texture size.
		yield return new WaitForEndOfFrame();

		// Releases any earlier texture so that repeated runs don't keep the old one's GPU memory.
		if (m_RenderTexture != null)
		{
			m_RenderTexture.Release();
		}

		m_RenderTexture = new RenderTexture((int)commanderSpineImage.rectTransform.rect.width, (int)commanderSpineImage.rectTransform.rect.height, m_RenderTextureDepth, RenderTextureFormat.ARGB32);
		m_RenderTexture.filterMode = FilterMode.Point;
		m_RenderTexture.Create();

		commanderSpineImage.texture = m_RenderTexture;

		m_SpineViewer.Camera.targetTexture = m_RenderTexture;

		m_SpineViewer.Enable();
		commanderSpineImage.gameObject.SetActive(true);
	}
}
