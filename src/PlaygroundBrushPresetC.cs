/*
 * Holds brush preset settings as serialized component fields, with no behaviour of its own.
 */
using UnityEngine;

public class PlaygroundBrushPresetC : MonoBehaviour
{
	public string presetName = "Brush";
	public Texture2D texture;
	public float scale = 1.0f;
	public float distance = 10000.0f;
	public float spacing = 0.1f;

	public ParticlePlayground.BRUSHDETAILC detail;

	public bool exceedMaxStopsPaint = false;
}
