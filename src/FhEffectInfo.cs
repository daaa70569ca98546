/*
 * Holds an effect's stage list and timing settings. Baking hands every FhEffectHandler on the same
 * object this component, and those handlers read their stages from it. On stop it forwards the
 * request to those handlers and then deactivates the object after a delay.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using System;

public class FhEffectInfo : MonoBehaviour
{
    public float StartDelay = 0;
    public float FadeDuration = 0;
    public bool WorldSimulation;

    private GameObject _gameObject;
    private Transform _transform;
    private Transform _transformParent;

    [SerializeField][HideInInspector]
    private FhEffectHandler[] _effects;

    public List<FhBaseStage> Stages = new List<FhBaseStage>();

    public void BakeEffects()
    {
        _gameObject = gameObject;
        _transform = transform;
        _transformParent = _transform.parent;
        _effects = GetComponents<FhEffectHandler>();

        for (byte i = 0; i < _effects.Length; i++)
            _effects[i].InitAnimationBake();
    }

    /// <summary>
    /// An immediate stop waits FadeDuration before deactivating; otherwise it waits the last
    /// stage's Duration, so at least one stage must exist.
    /// </summary>
    public void Stop(bool immediate)
    {
        for (byte i = 0; i < _effects.Length; i++)
            _effects[i].Stop(immediate);

        if (immediate)
            StartCoroutine(DeactivateObject(FadeDuration));
        else
            StartCoroutine(DeactivateObject(Stages[Stages.Count - 1].Duration));
    }

    protected IEnumerator DeactivateObject(float waitTime = 0)
    {
        yield return new WaitForSeconds(waitTime);

        // With world simulation the object may have been moved under another parent, so it goes
        // back under its baked parent and waits one frame before being deactivated.
        if(WorldSimulation && _transform.parent != _transformParent)
        {
            _transform.parent = _transformParent;
            yield return null;
        }

        _gameObject.SetActive(false);
    }

    public void AddStage()
    {
        Stages.Add(new FhBaseStage());
    }

    public void RemoveAllStages()
    {
        Stages.Clear();
    }

    public void RemoveStage(int i)
    {
        Stages.RemoveAt(i);
    }
}

[Serializable]
public class FhBaseStage
{
    /// <summary>
    /// Seconds per stage; the handler divides elapsed time by it to get a 0 to 1 rate, and a rate
    /// of 1 ends or repeats the stage.
    /// </summary>
    public float Duration;
    public float NextStageInterval;
    public bool Repeat;
    public float LoopInterval;
}
