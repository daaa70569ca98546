/*
 * On click, activates the popup and then, if the tab object has a ToggleGrid, selects and opens
 * its gold tab.
 */
using UnityEngine;

public class OpenShopPopup : MonoBehaviour
{
	public Transform targetPopup;
	public Transform targetTab;

	void OnClick()
	{
		targetPopup.gameObject.SetActive(true);

		// Open gold shop
		ToggleGrid group = targetTab.GetComponent<ToggleGrid>();
		if (group)
		{
			Debug.Log("fffffffffffffffffffffffffff");
			group.goldTab.value = true;
			group.OnGoldTab(null);
		}
	}
}
