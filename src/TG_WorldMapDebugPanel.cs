/*
 * Holds two debug texts for world map nodes, with setters for each and a toggle for their parent
 * panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_WorldMapDebugPanel : MonoBehaviour
{
	[SerializeField]
	private TG_SO_WorldMapDebugger SO_WorldMapDebugger;

	public Text nodeDebugTextUI;

	public Text nodeEventTextUI;

	private void Start()
	{
		// Destroys this GameObject on its first active frame.
		Object.Destroy(base.gameObject);
	}

	public void ShowDebugPanel()
	{
		// Each parent is flipped separately, so if one is on and the other off, they swap states
		// instead of lining up.
		nodeDebugTextUI.transform.parent.gameObject.SetActive(!nodeDebugTextUI.transform.parent.gameObject.activeSelf);
		nodeEventTextUI.transform.parent.gameObject.SetActive(!nodeEventTextUI.transform.parent.gameObject.activeSelf);
	}

	public void UpdateNodeDebugText(string debugText)
	{
		nodeDebugTextUI.text = debugText;
	}

	public void UpdateNodeEventText(string debugText)
	{
		nodeEventTextUI.text = debugText;
	}
}
