/*
 * Drives the line renderers in gfxHandlers between sourceTransform and targetTransform, either all
 * together or one by index. Each play first applies startWidth and endWidth. Setting ignore turns
 * every call into a no-op.
 */
using UnityEngine;

public class TrailAnimGFXTrigger : MonoBehaviour {
	
	public Transform sourceTransform;
	public Transform targetTransform;
	
	public bool ignore = false;
	public GFXLineRenderer[] gfxHandlers;
	
	public float startWidth = 1.0f;
	public float endWidth = 1.0f;
	
	public void PlayAll () {

		if (ignore) {
			return;
		}

		// Widths are reapplied before each Play, so edits to startWidth or endWidth show on the
		// next play.
		for (int i = 0; i < gfxHandlers.Length; i++) {
			gfxHandlers[i].SetWidth(startWidth, endWidth);
			gfxHandlers[i].Play(sourceTransform, targetTransform);
		}
	}
	
	public void StopAll () {

		if (ignore) {
			return;
		}

		for (int i = 0; i < gfxHandlers.Length; i++) {
			gfxHandlers[i].Stop(false);
		}
	}

	public void TriggerGFX (int gfxIndex) {

		if (ignore) {
			return;
		}

		// Out-of-range indices and empty slots are ignored without error.
		if (gfxIndex >= gfxHandlers.Length) {
			return;
		}

		if (gfxHandlers[gfxIndex] == null) {
			return;
		}

		gfxHandlers[gfxIndex].SetWidth(startWidth, endWidth);
		gfxHandlers[gfxIndex].Play(sourceTransform, targetTransform);
	}
	
	public void StopGFX (int gfxIndex) {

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
