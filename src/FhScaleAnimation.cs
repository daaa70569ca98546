/*
 * Animates a transform's local scale through stages of axis-flagged curves. InitAnimationBake sums
 * each stage's curve ValueScale values per axis into a baked target. NextStage records the scale
 * at the start of a stage and neutralises axes without curves. UpdateAnimation lerps each flagged
 * axis from that start toward the target by the enabled curve's value. With IsMultiplier the baked
 * target is a factor on the start scale rather than an absolute scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FhScaleAnimation : FhEffectHandler
{
	/// <summary>
	/// When true, the stage target multiplies the scale at stage start; when false it replaces it.
	/// </summary>
	public bool								IsMultiplier = false;
	public List<FhScaleStage>				Stages = new List<FhScaleStage>();
	
	// Api.
	protected Vector3						_originalScale;

	// Internal.
	protected Vector3						_currentOriginalScale;
	protected Vector3						_currentTargetScale;

	protected override void Awake()
	{
		base.Awake();
		// ClearAnimation restores this scale whatever the mode.
		_originalScale = _transform.localScale;
	}
	
	public override void InitAnimationBake() 
	{
		base.InitAnimationBake();
		
		// Reset to zero before summing, so the bake can be repeated; disabled curves still add
		// their ValueScale.
		for( byte i = 0; i < Stages.Count; ++i )
		{
			Stages[i]._targetScale = Vector3.zero;
			Stages[i]._hasScaleAnimationX = false;
			Stages[i]._hasScaleAnimationY = false;
			Stages[i]._hasScaleAnimationZ = false;

			for( byte j = 0; j < Stages[i].CurveList.Count; ++j )	
			{
				if( Stages[i].CurveList[j].X ) { Stages[i]._hasScaleAnimationX = true; }
				if( Stages[i].CurveList[j].Y ) { Stages[i]._hasScaleAnimationY = true; }
				if( Stages[i].CurveList[j].Z ) { Stages[i]._hasScaleAnimationZ = true; }
				
				Stages[i]._targetScale.x += (Stages[i].CurveList[j].X) ? Stages[i].CurveList[j].ValueScale : 0;
				Stages[i]._targetScale.y += (Stages[i].CurveList[j].Y) ? Stages[i].CurveList[j].ValueScale : 0;
				Stages[i]._targetScale.z += (Stages[i].CurveList[j].Z) ? Stages[i].CurveList[j].ValueScale : 0;
			}
		}
	}
	
	public override void ClearAnimation()
	{
		base.ClearAnimation();
		_transform.localScale = _originalScale;
	}

	public override void UpdateAnimation ( float elapsedRate )
	{
		base.UpdateAnimation ( elapsedRate );
		// -1 means no stage is active, and the scale stays as it is.
		if( _currentStage == -1 ) { return; }

		// Example with IsMultiplier: start x 2 and target factor 1.5 give an end of 3, and a curve
		// value of 0.5 gives 2.5. Without it the end is the target itself. The last enabled curve
		// flagging an axis wins.
		for( byte i = 0; i < Stages[_currentStage].CurveList.Count; ++i )
		{
			if( !Stages[_currentStage].CurveList[i].Enabled ) { continue; }
			
			float curveVal = Stages[_currentStage].CurveList[i].AnimationCurve.Evaluate(elapsedRate);
			if( Stages[_currentStage].CurveList[i].X ) { _currentTargetScale.x = Mathf.Lerp(_currentOriginalScale.x, (IsMultiplier) ? _currentOriginalScale.x * Stages[_currentStage]._targetScale.x : Stages[_currentStage]._targetScale.x, curveVal); }
			if( Stages[_currentStage].CurveList[i].Y ) { _currentTargetScale.y = Mathf.Lerp(_currentOriginalScale.y, (IsMultiplier) ? _currentOriginalScale.y * Stages[_currentStage]._targetScale.y : Stages[_currentStage]._targetScale.y, curveVal); }
			if( Stages[_currentStage].CurveList[i].Z ) { _currentTargetScale.z = Mathf.Lerp(_currentOriginalScale.z, (IsMultiplier) ? _currentOriginalScale.z * Stages[_currentStage]._targetScale.z : Stages[_currentStage]._targetScale.z, curveVal); }
		}
		
		// Axes touched by no enabled curve keep the start scale copied in NextStage.
		_transform.localScale = _currentTargetScale;
	}

	protected override IEnumerator NextStage()
	{
		yield return StartCoroutine(base.NextStage());
		if( _stageBlocked ) { yield break; }
		// Ends early when the base step blocked the advance or passed the last stage counted in
		// _effectInfos.
		if( _currentStage >= _effectInfos.Stages.Count ) { yield break; }
		
		// Starts from the current scale, so consecutive stages chain on from where the previous
		// one ended.
		_currentOriginalScale = _transform.localScale;
		_currentTargetScale = _currentOriginalScale;
		
		// Unanimated axes get a target that yields the start scale: factor 1 in multiplier mode,
		// the start value itself otherwise.
		if(!Stages[_currentStage]._hasScaleAnimationX) { Stages[_currentStage]._targetScale.x = (IsMultiplier) ? 1 : _currentOriginalScale.x; }
		if(!Stages[_currentStage]._hasScaleAnimationY) { Stages[_currentStage]._targetScale.y = (IsMultiplier) ? 1 : _currentOriginalScale.y; }
		if(!Stages[_currentStage]._hasScaleAnimationZ) { Stages[_currentStage]._targetScale.z = (IsMultiplier) ? 1 : _currentOriginalScale.z; }
		
		_changingStage = false;
	}
	
	public void AddStage() { Stages.Add(new FhScaleStage()); }
	public void RemoveAllStages() { Stages.Clear(); }
	public void RemoveStage(int i) { Stages.RemoveAt(i); }
}

[System.Serializable]
public class FhScaleStage
{
	// Api.
	[HideInInspector]public Vector3			_currentTargetScale;

	/// <summary>
	/// Baked per-axis target: an absolute scale, or a factor when the owning handler has
	/// IsMultiplier set.
	/// </summary>
	[HideInInspector][SerializeField]public Vector3			_targetScale;
	[HideInInspector][SerializeField]public bool			_hasScaleAnimationX;
	[HideInInspector][SerializeField]public bool			_hasScaleAnimationY;
	[HideInInspector][SerializeField]public bool			_hasScaleAnimationZ;
	public List<FhPositionCurve>			CurveList = new List<FhPositionCurve>();
	public void AddCurve() { CurveList.Add(new FhPositionCurve()); }
	public void RemoveAllCurves() { CurveList.Clear(); }
	public void RemoveCurve(int i) { CurveList.RemoveAt(i); }
}
