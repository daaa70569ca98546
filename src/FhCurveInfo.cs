/*
 * Serializable settings for one curve of FhCurveAnimation: the channel it drives, its axes, space
 * and scaling flags, colour endpoints, and whether it is enabled.
 */
using UnityEngine;

[System.Serializable]
public class FhCurveInfo
{
    public enum CurveType
    {
        None,
        Position,
        Rotation,
        Scale,
        MaterialColor,
        TextureUv,
        MeshColor,
        MaterialProperty,
    }

    public AnimationCurve AnimationCurve = new AnimationCurve();
    public CurveType AnimationType = CurveType.Position;
    public bool X;
    public bool Y;
    public bool Z;
    public bool Local;
    public bool Multiplier;
    public bool Recursive;
    public float ValueScale = 1f;
    public Color FromColor = Color.white;
    public Color ToColor = Color.white;
    public bool Enabled = true;

    /// <summary>
    /// Runtime-only flag, set after per-curve setup.
    /// </summary>
    public bool Initialized { get; set; }
}
