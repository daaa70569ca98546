using UnityEngine;

/// <summary>
/// Attaching this script to a button makes it either set the specified target to be active.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Object to be enabled or disabled.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// What to set the active state to.
	/// </summary>

	public bool state = true;

	void OnClick ()
	{
		// A null target makes the click do nothing; a false state hides the target.
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
