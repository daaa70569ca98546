/*
 * Sets tiling and offset on a renderer's per-object materials at Awake. UpdateEffectSpeed then
 * shifts each material's offset by a given amount, and ResetUvs restores the configured tiling and
 * offset.
 */
using UnityEngine;

public class FhUvAnimation : MonoBehaviour
{
    public float TilingX = 1f;
    public float TilingY = 1f;
    public float OffsetX;
    public float OffsetY;

    protected Vector2 _scrollingSpeed = Vector2.zero;

    protected Vector2[] _originalScrolling;
    protected Renderer _renderer;
    protected Material[] _materials;

    protected virtual void Awake()
    {
        _renderer = GetComponent<Renderer>();

        // Without a renderer, material or main texture the component disables itself and
        // _materials stays null, which both other methods check before touching materials.
        if (_renderer == null || _renderer.sharedMaterial == null || _renderer.sharedMaterial.mainTexture == null)
        {
            enabled = false;
            return;
        }

        _materials = _renderer.materials;

        _originalScrolling = new Vector2[_materials.Length];

        for (int i = 0; i < _materials.Length; i++)
        {
            _materials[i].mainTextureScale = new Vector2(TilingX, TilingY);
            _materials[i].mainTextureOffset = new Vector2(OffsetX, OffsetY);

            _originalScrolling[i] = _renderer.material.mainTextureOffset;
        }
    }

    public virtual void UpdateEffectSpeed(float xSpeed, float ySpeed)
    {
        _scrollingSpeed.x = xSpeed;
        _scrollingSpeed.y = ySpeed;

        if (_materials != null)
            for (int i = 0; i < _materials.Length; i++)
                _materials[i].mainTextureOffset = _originalScrolling[i] + _scrollingSpeed;
    }

    public virtual void ResetUvs()
    {
        if (_materials == null) return;
        for (int i = 0; i < _materials.Length; i++)
        {
            _materials[i].mainTextureScale = new Vector2(TilingX, TilingY);
            _materials[i].mainTextureOffset = new Vector2(OffsetX, OffsetY);
        }
    }
}
