/*
 * Activates the assigned popup object when this object receives OnClick.
 */
using UnityEngine;

public class OpenPopup : MonoBehaviour
{
	public Transform targetPopup;

	void OnClick()
	{
		targetPopup.gameObject.SetActive(true);
	}
}
