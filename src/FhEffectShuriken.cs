/*
 * Drives a particle system as a child effect. Baking caches the system and, when scaling is on,
 * its base size, speed and gravity. Each enable restarts emission and rescales those values to the
 * object's world scale. Fading out stops emission and deactivates the object once no particles
 * remain.
 */
using System.Collections;
using UnityEngine;

public class FhEffectShuriken : FhEffect
{
    [HideInInspector][SerializeField]
    private ParticleSystem _system;
    [SerializeField][HideInInspector]
    private GameObject _gameObject;
    [HideInInspector][SerializeField]
    private Transform _transform;

    private Vector3 _worldScale;
    private float _multiplier;
    private float _originalEmissionRate;
    [HideInInspector][SerializeField]
    private float _originalSize;
    [HideInInspector][SerializeField]
    private float _originalSpeed;
    [SerializeField][HideInInspector]
    private float _originalGravity;

    public bool ScaleShuriken = true;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Bake()
    {
        base.Bake();

        _system = GetComponent<ParticleSystem>();

        if (ScaleShuriken)
        {
            _originalSize = _system.startSize;
            _originalSpeed = _system.startSpeed;
            _originalGravity = _system.gravityModifier;
        }

        _gameObject = gameObject;
        _transform = transform;
    }

    protected void OnEnable()
    {
        _system.Play(true);

        if (!_system.enableEmission)
            _system.enableEmission = true;

        if (!_system.loop)
            StartCoroutine(DisableParticle(_system.startLifetime));

        // _worldScale starts at zero, so the first enable with a non-zero scale rescales; later
        // enables skip the work when the world scale has not changed since then.
        if ((_transform.lossyScale == _worldScale) || !ScaleShuriken)
            return;

        _worldScale = _transform.lossyScale;
        // Roughly the mean of the three axes: a scale of (2, 2, 2) gives 6 × 0.33 = 1.98.
        _multiplier = (_worldScale.x + _worldScale.y + _worldScale.z) * 0.33f;

        _system.startSize = _originalSize * _multiplier;
        _system.startSpeed = _originalSpeed * _multiplier;
        _system.gravityModifier = _originalGravity * _multiplier;
    }

    public override void FadeOut()
    {
        base.FadeOut();

        if (_system == null)
            return;

        _system.Stop(true);
        _system.enableEmission = false;

        // Coroutines can only start on an active object, so an inactive one skips the delayed
        // deactivation.
        if (gameObject.activeSelf && gameObject.activeInHierarchy)
            StartCoroutine(DisableParticle(_system.startLifetime));
    }

    /// <summary>
    /// Waits one start lifetime, then polls every 0.1 seconds until the system has no live
    /// particles, and only then deactivates the object.
    /// </summary>
    private IEnumerator DisableParticle(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        while (_system.IsAlive())
            yield return new WaitForSeconds(0.1f);

        _gameObject.SetActive(false);
    }
}
