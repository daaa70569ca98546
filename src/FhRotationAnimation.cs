/*
 * Drives a transform's Euler angles through a list of stages, each holding curves that flag the X,
 * Y and Z axes. InitAnimationBake sums each stage's per-axis curve ValueScale values into a baked
 * target angle. NextStage records the angles at the start of a stage and pins axes without curves
 * to them. UpdateAnimation then lerps from that start toward the target by each enabled curve's
 * value at the elapsed rate. Local chooses local or world angles for both reading and writing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FhRotationAnimation : FhEffectHandler
{
	public bool								Local;
	/// <summary>
	/// Indexed by _currentStage in UpdateAnimation and NextStage.
	/// </summary>
	public List<FhRotationStage>			Stages = new List<FhRotationStage>();

	// Api.
	protected Vector3						_originalAngles;
	protected Vector3						_originalLocalAngles;

	// Internal.
	protected Vector3						_currentOriginalAngles;
	protected Vector3						_currentTargetAngles;
	
	protected override void Awake()
	{
		base.Awake();
		// Only the local angles are kept, so ClearAnimation can restore them when Local is set.
		_originalLocalAngles = _transform.localEulerAngles;
	}

	public override void InitAnimationBake() 
	{
		base.InitAnimationBake();

		// The target is rebuilt from zero on each bake, so repeated bakes do not accumulate. Every
		// curve counts here, enabled or not: curves flagged X with ValueScale 30 and 60 give a
		// target x of 90.
		for( byte i = 0; i < Stages.Count; ++i )
		{
			Stages[i]._targetAngles = Vector3.zero;
			Stages[i]._hasAngleAnimationX = false;
			Stages[i]._hasAngleAnimationY = false;
			Stages[i]._hasAngleAnimationZ = false;

			for( byte j = 0; j < Stages[i].CurveList.Count; ++j )	
			{
				if( Stages[i].CurveList[j].X ) { Stages[i]._hasAngleAnimationX = true; }
				if( Stages[i].CurveList[j].Y ) { Stages[i]._hasAngleAnimationY = true; }
				if( Stages[i].CurveList[j].Z ) { Stages[i]._hasAngleAnimationZ = true; }

				Stages[i]._targetAngles.x += (Stages[i].CurveList[j].X) ? Stages[i].CurveList[j].ValueScale : 0;
				Stages[i]._targetAngles.y += (Stages[i].CurveList[j].Y) ? Stages[i].CurveList[j].ValueScale : 0;
				Stages[i]._targetAngles.z += (Stages[i].CurveList[j].Z) ? Stages[i].CurveList[j].ValueScale : 0;
			}
		}
	}
	
	public override void ClearAnimation()
	{
		base.ClearAnimation();
		// World-space rotation is not restored here; only the local angles captured in Awake are.
		if( Local )
		{
			_transform.localEulerAngles = _originalLocalAngles;			
		}
	}

	public override void UpdateAnimation ( float elapsedRate )
	{
		base.UpdateAnimation ( elapsedRate );
		// -1 means no stage is running, so the transform is left untouched.
		if( _currentStage == -1 ) { return; }
		
		// When several enabled curves flag the same axis, the last one in the list decides that
		// axis. Mathf.Lerp clamps the curve value to 0..1, so with start x 10, target 90 and a
		// curve value of 0.5 the angle becomes 50.
		for( byte i = 0; i < Stages[_currentStage].CurveList.Count; ++i )
		{
			if( !Stages[_currentStage].CurveList[i].Enabled ) { continue; }
			
			float curveVal = Stages[_currentStage].CurveList[i].AnimationCurve.Evaluate(elapsedRate);
			if( Stages[_currentStage].CurveList[i].X ) { _currentTargetAngles.x = Mathf.Lerp(_currentOriginalAngles.x, Stages[_currentStage]._targetAngles.x, curveVal); }
			if( Stages[_currentStage].CurveList[i].Y ) { _currentTargetAngles.y = Mathf.Lerp(_currentOriginalAngles.y, Stages[_currentStage]._targetAngles.y, curveVal); }
			if( Stages[_currentStage].CurveList[i].Z ) { _currentTargetAngles.z = Mathf.Lerp(_currentOriginalAngles.z, Stages[_currentStage]._targetAngles.z, curveVal); }
		}
		
		if(Local) { _transform.localEulerAngles = _currentTargetAngles; }
		else { _transform.eulerAngles = _currentTargetAngles; }
	}

	protected override IEnumerator NextStage ()
	{
		yield return StartCoroutine(base.NextStage());
		// Stops when the base step blocked the advance or ran past the last stage counted in
		// _effectInfos.
		if( _stageBlocked ) { yield break; }
		if( _currentStage >= _effectInfos.Stages.Count ) { yield break; }

		// The start angles are read from the transform, so each stage continues from wherever the
		// previous one left the rotation.
		if( Local ) { _currentOriginalAngles = _transform.localEulerAngles; }
		else { _currentOriginalAngles = _transform.eulerAngles; }
		_currentTargetAngles = _currentOriginalAngles;
		
		// An axis with no curve gets a target equal to its start, so any lerp keeps it fixed.
		if(!Stages[_currentStage]._hasAngleAnimationX) { Stages[_currentStage]._targetAngles.x = _currentOriginalAngles.x; }
		if(!Stages[_currentStage]._hasAngleAnimationY) { Stages[_currentStage]._targetAngles.y = _currentOriginalAngles.y; }
		if(!Stages[_currentStage]._hasAngleAnimationZ) { Stages[_currentStage]._targetAngles.z = _currentOriginalAngles.z; }

		_changingStage = false;
	}

	public void AddStage() { Stages.Add(new FhRotationStage()); }
	public void RemoveAllStages() { Stages.Clear(); }
	public void RemoveStage(int i) { Stages.RemoveAt(i); }
}

[System.Serializable]
public class FhRotationStage
{
	// Api.
	[HideInInspector]public Vector3			_currentTargetAngles;

	/// <summary>
	/// Baked per-axis target angles, filled by InitAnimationBake and overwritten on unanimated axes
	/// by NextStage.
	/// </summary>
	[HideInInspector][SerializeField]public Vector3			_targetAngles;
	[HideInInspector][SerializeField]public bool			_hasAngleAnimationX;
	[HideInInspector][SerializeField]public bool			_hasAngleAnimationY;
	[HideInInspector][SerializeField]public bool			_hasAngleAnimationZ;
	public List<FhPositionCurve>			CurveList = new List<FhPositionCurve>();
	public void AddCurve() { CurveList.Add(new FhPositionCurve()); }
	public void RemoveAllCurves() { CurveList.Clear(); }
	public void RemoveCurve(int i) { CurveList.RemoveAt(i); }
}
