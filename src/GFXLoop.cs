/*
 * Fades out each child effect, then lets the base stop cancel coroutines and deactivate children.
 */
using UnityEngine;

public class GFXLoop : GFXHandler
{
    public override void Stop(bool immediate)
    {
        for (byte i = 0; i < _childParticles.Count; i++)
            _childParticles[i].FadeOut();

        base.Stop(immediate);
    }
}
