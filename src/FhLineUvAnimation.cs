/*
 * Applies the tiling, offset and scrolling of FhUvAnimation to the materials of a LineRenderer
 * instead of a generic Renderer.
 */
using UnityEngine;

public class FhLineUvAnimation : FhUvAnimation
{
    protected LineRenderer _lineRenderer;
    protected Material[] _lineMaterials;
    protected Vector2[] _originalLineScrolling;

    /// <summary>
    /// Replaces the base Awake without calling it, so the base material array stays null and the
    /// base methods only store the scroll speed.
    /// </summary>
    protected override void Awake()
    {
        _lineRenderer = GetComponent<LineRenderer>();

        if (_lineRenderer == null || _lineRenderer.materials.Length == 0 || _lineRenderer.materials[0].mainTexture == null)
        {
           enabled = false;
           return;
        }

        // Reading materials yields per-renderer material instances, so these edits do not change
        // the shared material assets.
        _lineMaterials = _lineRenderer.materials;

        _originalLineScrolling = new Vector2[_lineMaterials.Length];

        for (int i = 0; i < _lineMaterials.Length; i++)
        {
            _lineMaterials[i].mainTextureScale = new Vector2(TilingX, TilingY);
            _lineMaterials[i].mainTextureOffset = new Vector2(OffsetX, OffsetY);

            _originalLineScrolling[i] = _lineRenderer.materials[i].mainTextureOffset;
        }
    }

    public override void UpdateEffectSpeed(float xSpeed, float ySpeed)
    {
        base.UpdateEffectSpeed(xSpeed, ySpeed);

        if (_lineMaterials == null) return;
        // The offset is the recorded start offset plus the given speed, not an accumulation: a
        // speed of (0.5, 0) always yields start + (0.5, 0).
        for (int i = 0; i < _lineMaterials.Length; i++)
            _lineMaterials[i].mainTextureOffset = _originalLineScrolling[i] + _scrollingSpeed;
    }

    public override void ResetUvs()
    {
        if (_lineMaterials == null) return;
        for (int i = 0; i < _lineMaterials.Length; i++)
        {
            _lineMaterials[i].mainTextureScale = new Vector2(TilingX, TilingY);
            _lineMaterials[i].mainTextureOffset = new Vector2(OffsetX, OffsetY);
        }
    }
}
