using UnityEngine;

/// <summary>
/// The shop popup's tab group: the gold grid shows while the gold tab is on.
/// </summary>
public class ToggleGrid : MonoBehaviour
{
	public UIToggle goldTab;
	public GameObject goldGrid;

	public void OnGoldTab(GameObject sender)
	{
		goldGrid.SetActive(goldTab.value);
	}
}
