/*
 * Plays or stops one entry of gfxHandlers, chosen by index, unless ignore is set.
 */
using UnityEngine;

public class AnimGFXTrigger : MonoBehaviour {
	
	public bool ignore = false;
	public GFXHandler[] gfxHandlers;
	
	void TriggerGFX (int gfxIndex) {

		if (ignore) {
			return;
		}

		// Indices past the end of the array, and empty slots, are skipped quietly.
		if (gfxIndex >= gfxHandlers.Length) {
			return;
		}

		if (gfxHandlers[gfxIndex] == null) {
			return;
		}

		gfxHandlers[gfxIndex].Play();
	}
	
	void StopGFX (int gfxIndex) {

		if (ignore) {
			return;
		}

		if (gfxIndex >= gfxHandlers.Length) {
			return;
		}

		if (gfxHandlers[gfxIndex] == null) {
			return;
		}

		gfxHandlers[gfxIndex].Stop(false);
	}

}
