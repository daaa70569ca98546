/*
 * Coordinates a group of child effects. Baking collects every FhEffect below it, including
 * inactive ones. Play activates each child after its own start delay, and each child's disable
 * event adds to a count; once the count reaches the child total, the whole object is deactivated a
 * frame later. Stop cancels pending activations and can switch the children off at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GFXHandler : MonoBehaviour
{
    [HideInInspector][SerializeField]
    protected GameObject _gameObject;
    [HideInInspector][SerializeField]
    protected List<FhEffect> _childParticles = new List<FhEffect>();

    protected int _activatedEffects;
    protected int _deactivatedEffects;

    private IEnumerator _runOnPlay;

    private void Awake()
    {
        for (byte i = 0; i < _childParticles.Count; i++)
        {
            _childParticles[i].onBeingDisabled += OnDeath;
            _childParticles[i].Awake();
        }
    }

    public virtual void Bake()
    {
        _childParticles.Clear();
        _gameObject = gameObject;

        FhEffect[] effects = GetComponentsInChildren<FhEffect>(true);
        for (byte i = 0; i < effects.Length; i++)
        {
            _childParticles.Add(effects[i]);
            _childParticles[i].GfxIndex = i;
            _childParticles[i].Bake();
        }
    }

    public virtual void Play()
    {
        if (_gameObject == null)
        {
            print("The effect " + name + " has not been baked");
            Bake();
        }

        _gameObject.SetActive(true);

        // The counters reset on each play so OnDeath compares a fresh count against the child
        // total.
        _activatedEffects = 0;
        _deactivatedEffects = 0;

        for (byte i = 0; i < _childParticles.Count; i++)
            StartCoroutine(ActivateEffect(_childParticles[i]));
    }

    public virtual void Stop(bool immediate = false)
    {
        StopAllCoroutines();

        if (immediate)
            for (byte i = 0; i < _childParticles.Count; i++)
                if (_childParticles[i].gameObject.activeInHierarchy)
                    _childParticles[i].gameObject.SetActive(false);
    }

    private IEnumerator ActivateEffect(FhEffect effect)
    {
        // StartDelay is given in animation time, so a delay of 1.15 waits 1.5 seconds.
        yield return new WaitForSeconds(GFXUtil.ConvertAnimationToRegularTime(effect.StartDelay));

        _activatedEffects++;
        effect.gameObject.SetActive(true);
    }

    protected void OnDeath()
    {
        _deactivatedEffects++;

        // Deactivation waits until as many disable events as children have arrived; with three
        // children, the third event triggers it.
        if (_deactivatedEffects < _childParticles.Count)
            return;

        if (_gameObject != null && _gameObject.activeInHierarchy)
            StartCoroutine(RunOnDeath());
    }

    protected IEnumerator RunOnDeath()
    {
        // Deactivation is deferred by one frame and skipped if the object was already deactivated
        // in the meantime.
        yield return null;

        if (_gameObject.activeInHierarchy)
            _gameObject.SetActive(false);
    }
}
