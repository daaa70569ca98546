/*
 * Fades out every child effect before the base stop cancels coroutines and optionally deactivates
 * children.
 */
using UnityEngine;

public class GFXOnce : GFXHandler
{
    public override void Stop(bool immediate)
    {
        for (byte i = 0; i < _childParticles.Count; i++)
            _childParticles[i].FadeOut();

        base.Stop(immediate);
    }
}
