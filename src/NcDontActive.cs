/*
 * Keeps its GameObject inactive by deactivating it on Awake and every OnEnable.
 */
using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{
	private void Awake()
	{
		gameObject.active = false;
	}

	private void OnEnable()
	{
		gameObject.active = false;
	}
}
