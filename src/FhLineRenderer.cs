/*
 * Stretches a LineRenderer between a start point and an end point supplied by the parent
 * GFXLineRenderer, and can move particle transforms to those ends. OnEnable either fixes the end
 * point or marks it to follow a target transform. Update then keeps the start point, and a
 * followed end point, current each frame.
 */
using UnityEngine;

public class FhLineRenderer : FhEffect
{
    [SerializeField][HideInInspector]
    private GFXLineRenderer _gfxLineRenderer;
    [SerializeField][HideInInspector]
    private LineRenderer _lineRenderer;
    [HideInInspector] [SerializeField]
    private Transform _transform;

    public Transform sourceParticles;
    public Transform endParticles;

    private bool _follow;

    public GFXLineRenderer _GfxLineRenderer
    {
        set { _gfxLineRenderer = value; }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Bake()
    {
        base.Bake();

        _transform = transform;
        _lineRenderer = GetComponent<LineRenderer>();
        // Taken from a parent at bake time; GFXLineRenderer.Bake also assigns it through the
        // setter.
        _gfxLineRenderer = GetComponentInParent<GFXLineRenderer>();
    }

    protected void OnEnable()
    {
        _lineRenderer.enabled = true;

        // No target transform means a fixed end at TargetPosition; end particles are placed there
        // once, while source particles are also moved every frame in Update.
        if (_gfxLineRenderer.TargetTransform == null)
        {
            _follow = false;
            _lineRenderer.SetPosition(1, _gfxLineRenderer.TargetPosition);
            if (endParticles != null)
                endParticles.transform.position = _gfxLineRenderer.TargetPosition;
            if (sourceParticles != null && _gfxLineRenderer.SourceTransform != null)
                sourceParticles.transform.position = _gfxLineRenderer.SourceTransform.position;
        }
        else
        {
            _follow = true;
            _lineRenderer.SetPosition(1, _gfxLineRenderer.TargetTransform.position);
        }

        // Widths are read only here at enable, so changes made later through SetWidth show only on
        // the next enable.
        _lineRenderer.SetWidth(_gfxLineRenderer.StartWidth, _gfxLineRenderer.EndWidth);
    }

    public override void FadeOut()
    {
        base.FadeOut();
        _lineRenderer.enabled = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        // The start point falls back to this object's own position when no source transform is
        // set.
        if (_gfxLineRenderer.SourceTransform == null)
        {
            _lineRenderer.SetPosition(0, _transform.position);
            if (sourceParticles != null)
                sourceParticles.transform.position = _transform.position;
        }
        else
        {
            _lineRenderer.SetPosition(0, _gfxLineRenderer.SourceTransform.position);
            if (sourceParticles != null)
                sourceParticles.transform.position = _gfxLineRenderer.SourceTransform.position;
        }

        if (_follow)
        {
            _lineRenderer.SetPosition(1, _gfxLineRenderer.TargetTransform.position);
            if (endParticles != null)
                endParticles.transform.position = _gfxLineRenderer.TargetTransform.position;
        }
    }
}
