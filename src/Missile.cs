/*
 * Pooled projectile. OnSpawned aims the missile at the player's current position and sets its
 * velocity once, and any trigger contact explodes it, damaging the player only when the contact is
 * the player. DestroyMissile stops motion and effects, plays the explosion and despawns the
 * missile six seconds later. The _destroyed flag, shared with subclasses, makes later updates,
 * moves and hits do nothing until the next spawn.
 */
using System;
using System.Collections;
using UnityEngine;
public class Missile : MonoBehaviour
{
	//--- Gameplay Variables ---
	public float MovementSpeed;

	//--- Gameplay References ---
	public Transform ModelHolder;
	public GameObject Model;
	public ParticleSystem ConstantParticles;
	public GFXHandler ExplosionParticles;

	protected Vector3 _movementDirection;
	protected Rigidbody _rigidbody;
	/// <summary>
	/// Set on explosion and cleared only in OnSpawned; pooled instances are reused, so this reset
	/// matters.
	/// </summary>
	protected bool _destroyed;

	protected virtual void Awake()
	{
		_rigidbody = GetComponent<Rigidbody>();
	}
	protected virtual void OnTriggerEnter(Collider other)
	{
		if (_destroyed)
		{
			return;
		}
		if (other.transform == RocketGameHandler.Instance.Player)
		{
			RocketGameHandler.Instance.DamagePlayer();
		}
		DestroyMissile();
	}
	protected virtual void Update()
	{
		if (_destroyed)
		{
			return;
		}
		if (!RocketGameHandler.Instance.MatchInProgress)
		{
			StopAllCoroutines();
			// DelayedDestroy sets _destroyed at once, so this branch runs only on the first frame
			// after the match ends. Missiles then explode at random times within 0 to 2 s.
			StartCoroutine(DelayedDestroy(UnityEngine.Random.Range(0, 2f)));
		}
	}

	protected virtual void OnSpawned()
	{
		_destroyed = false;
		ConstantParticles.Play(true);
		Model.SetActive(true);
		_movementDirection = (RocketGameHandler.Instance.Player.localPosition - transform.localPosition).normalized;
		Move();
	}
	protected virtual void OnDespawned()
	{

	}
	protected virtual IEnumerator DespawnMissile()
	{
		// The six seconds give the explosion time to play before the transform goes back to the
		// pool.
		yield return new WaitForSeconds(6);
		RocketGameHandler.Instance.SpawnPool.Despawn(transform);
	}
	protected virtual void Move()
	{
		if (_destroyed)
		{
			return;
		}
		// Speed scales with difficulty: MovementSpeed 10 with multiplier 1.5 gives velocity
		// magnitude 15.
		_rigidbody.velocity = _movementDirection * MovementSpeed * RocketGameHandler.Instance.CurrentDifficulty.MissileSpeedMultiplier;
		ModelHolder.forward = _movementDirection;
	}



	protected virtual IEnumerator DelayedDestroy(float waitTime)
	{
		_destroyed = true;
		yield return new WaitForSeconds(waitTime);
		DestroyMissile();
	}
	protected virtual void DestroyMissile()
	{
		_destroyed = true;
		// Motion stops and the model hides before the explosion plays, so the missile appears to
		// burst in place.
		_rigidbody.velocity = Vector3.zero;
		ConstantParticles.Stop(true);
		Model.SetActive(false);
		ExplosionParticles.Play();
		StartCoroutine(DespawnMissile());
	}
}
