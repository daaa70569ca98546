/*
 * Applies the tiling, offset and scrolling of FhUvAnimation to the materials of a TrailRenderer
 * rather than a generic Renderer.
 */
using UnityEngine;

public class FhTrailUvAnimation : FhUvAnimation
{
    protected TrailRenderer _trailRenderer;
    protected Material[] _trailMaterials;
    protected Vector2[] _originalTrailScrolling;

    /// <summary>
    /// Overrides the base Awake without calling it, leaving the base material array null so the
    /// base methods only record the scroll speed.
    /// </summary>
    protected override void Awake()
    {
        _trailRenderer = GetComponent<TrailRenderer>();

        if (_trailRenderer == null || _trailRenderer.materials.Length == 0 || _trailRenderer.materials[0].mainTexture == null)
        {
           enabled = false;
           return;
        }

        // The materials property returns per-renderer instances, so the UV edits below affect only
        // this trail.
        _trailMaterials = _trailRenderer.materials;

        _originalTrailScrolling = new Vector2[_trailMaterials.Length];

        for (int i = 0; i < _trailMaterials.Length; i++)
        {
            _trailMaterials[i].mainTextureScale = new Vector2(TilingX, TilingY);
            _trailMaterials[i].mainTextureOffset = new Vector2(OffsetX, OffsetY);

            _originalTrailScrolling[i] = _trailRenderer.materials[i].mainTextureOffset;
        }
    }

    public override void UpdateEffectSpeed(float xSpeed, float ySpeed)
    {
        base.UpdateEffectSpeed(xSpeed, ySpeed);

        if (_trailMaterials == null) return;
        // Each call sets the offset to the stored start offset plus the speed, so repeated calls
        // with the same speed give the same offset.
        for (int i = 0; i < _trailMaterials.Length; i++)
            _trailMaterials[i].mainTextureOffset = _originalTrailScrolling[i] + _scrollingSpeed;
    }

    public override void ResetUvs()
    {
        if (_trailMaterials == null) return;
        for (int i = 0; i < _trailMaterials.Length; i++)
        {
            _trailMaterials[i].mainTextureScale = new Vector2(TilingX, TilingY);
            _trailMaterials[i].mainTextureOffset = new Vector2(OffsetX, OffsetY);
        }
    }
}
