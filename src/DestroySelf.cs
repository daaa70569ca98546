/*
 * Despite the method name, this only deactivates the game object; nothing is destroyed.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
	public void OnDestroySelf()
	{
		gameObject.SetActive(false);
	}
}
