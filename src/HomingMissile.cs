/*
 * Steers toward the player only while its area tracker holds any target, swapping the HomingOff
 * and HomingOn indicators to match. Otherwise the missile keeps the velocity it last had. Spawning
 * resets the indicators and starts a timer that explodes the missile after MaxDuration.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;
public class HomingMissile : Missile
{
	[Range(0, .1f)]
	public float TurningRate;
	public float MaxDuration;
	protected Vector3 _desiredMoveDirection;
	protected AreaTargetTracker _targetTracker;
	public GameObject HomingOff;
	public GameObject HomingOn;
	protected override void Awake()
	{
		base.Awake();
		_targetTracker = GetComponent<AreaTargetTracker>();
	}

	protected override void Update()
	{
		base.Update();
		if (_destroyed)
		{
			return;
		}
		if (!RocketGameHandler.Instance.MatchInProgress)
		{
			return;
		}

		// Move is called only on this branch, so a missile with no target flies straight on its
		// last velocity.
		if(_targetTracker.targets.Count > 0)
		{
			if (HomingOff.activeSelf)
			{
				HomingOff.SetActive(false);
				HomingOn.SetActive(true);
			}
			_desiredMoveDirection = (RocketGameHandler.Instance.Player.localPosition - transform.localPosition).normalized;
			// Each frame blends a TurningRate fraction toward the player: at 0.05 the heading
			// moves 5% of the way, so turns are gradual and frame-rate dependent.
			_movementDirection = Vector3.Lerp(_movementDirection, _desiredMoveDirection, TurningRate).normalized;
			Move();
		}
		else
		{
			if (HomingOff.activeSelf == false)
			{
				HomingOff.SetActive(true);
				HomingOn.SetActive(false);
			}
		}
	}
	protected override void OnSpawned()
	{
		base.OnSpawned();
		HomingOff.SetActive(true);
		HomingOn.SetActive(false);
		StartCoroutine(AutoDestroy());
	}

	protected virtual IEnumerator AutoDestroy()
	{
		yield return new WaitForSeconds(MaxDuration);
		// The missile may already have exploded on contact or at match end; this check avoids a
		// second explosion.
		if (_destroyed)
		{
			yield break;
		}
		DestroyMissile();
	}
}
