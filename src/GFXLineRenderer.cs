/*
 * Extends GFXHandler with the endpoints and widths its FhLineRenderer children read. Bake links
 * those children back to this handler. Each Play overload sets a fixed target point, a followed
 * target, or a followed source and target. Stop fades the children out before the base stop runs.
 */
using UnityEngine;

public class GFXLineRenderer : GFXHandler
{
    public Vector3 TargetPosition { get; set; }
    public float StartWidth { get; set; }
    public float EndWidth { get; set; }

    public Transform SourceTransform;
    public Transform TargetTransform;

    public override void Bake()
    {
        base.Bake();

        for (byte i = 0; i < _childParticles.Count; i++)
        {
            FhLineRenderer fhLR = _childParticles[i] as FhLineRenderer;
            if (fhLR != null)
                fhLR._GfxLineRenderer = this;
        }
    }

    public void Play(Vector3 targetPos)
    {
        // The endpoint fields are set after base.Play starts the activation coroutines; the
        // children read them when they enable and again in Update.
        base.Play();

        SourceTransform = null;
        TargetTransform = null;
        TargetPosition = targetPos;
    }

    public void Play(Transform transformToFollow)
    {
        base.Play();

        SourceTransform = null;
        TargetTransform = transformToFollow;
        TargetPosition = Vector3.zero;
    }

    public void Play(Transform sourceTransform, Transform targetTransform)
    {
        base.Play();

        SourceTransform = sourceTransform;
        TargetTransform = targetTransform;
        TargetPosition = Vector3.zero;
    }

    public void SetWidth(float start, float end)
    {
        StartWidth = start;
        EndWidth = end;
    }

    public override void Stop(bool immediate = false)
    {
        for (byte i = 0; i < _childParticles.Count; i++)
            _childParticles[i].FadeOut();

        base.Stop(immediate);
    }
}
