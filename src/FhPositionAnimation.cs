/*
 * Moves an object through per-stage position animations driven by the FhEffectHandler stage clock.
 * Baking sums each stage's curve values into a target coordinate per axis. Entering a stage
 * records the current position as the start and gives axes with no curve that start as their
 * target. Each frame the curves turn the elapsed rate into a blend between start and target. Local
 * chooses local or world coordinates.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using System;

public class FhPositionAnimation : FhEffectHandler
{
    public bool Local = false;
    protected Vector3 _originalPosition;
    protected Vector3 _originalLocalPosition;

    protected Vector3 _currentOriginalPosition;

    protected Vector3 _currentTargetPosition;

    /// <summary>
    /// Indexed by the same stage number as the FhEffectInfo stage list, so it needs at least as
    /// many entries.
    /// </summary>
    public List<FhPositionStage> Stages = new List<FhPositionStage>();

    protected override void Awake()
    {
        base.Awake();

        // _transform is serialized at bake time, so this reads the position before any animation;
        // ClearAnimation restores it on each enable when Local is set.
        _originalLocalPosition = _transform.localPosition;
    }

    public override void InitAnimationBake()
    {
        base.InitAnimationBake();

        for (byte i = 0; i < Stages.Count; i++)
        {
            Stages[i]._targetPosition = Vector3.zero;

            Stages[i]._hasPosAnimationX = false;
            Stages[i]._hasPosAnimationY = false;
            Stages[i]._hasPosAnimationZ = false;

            for (byte k = 0; k < Stages[i].CurveList.Count; k++)
            {
                if (Stages[i].CurveList[k].X)
                    Stages[i]._hasPosAnimationX = true;

                if (Stages[i].CurveList[k].Y)
                    Stages[i]._hasPosAnimationY = true;

                if (Stages[i].CurveList[k].Z)
                    Stages[i]._hasPosAnimationZ = true;

                // Each axis target is the sum of ValueScale over the curves flagged for that axis:
                // one X curve with 2 and one X+Y curve with 3 give (5, 3, 0).
                Stages[i]._targetPosition.x += Stages[i].CurveList[k].X ? Stages[i].CurveList[k].ValueScale : 0;
                Stages[i]._targetPosition.y += Stages[i].CurveList[k].Y ? Stages[i].CurveList[k].ValueScale : 0;
                Stages[i]._targetPosition.z += Stages[i].CurveList[k].Z ? Stages[i].CurveList[k].ValueScale : 0;
            }
        }
    }

    public override void ClearAnimation()
    {
        base.ClearAnimation();

        if (Local) _transform.localPosition = _originalLocalPosition;
    }

    public override void UpdateAnimation(float elapsedRate)
    {
        base.UpdateAnimation(elapsedRate);

        if (_currentStage == -1)
            return;

        for (byte k = 0; k < Stages[_currentStage].CurveList.Count; k++)
        {
            if (!Stages[_currentStage].CurveList[k].Enabled)
                continue;

            // The curve turns the 0 to 1 stage rate into a blend factor; several curves on one
            // axis overwrite each other, so the last enabled one wins.
            float lerpRate = Stages[_currentStage].CurveList[k].AnimationCurve.Evaluate(elapsedRate);

            if (Stages[_currentStage].CurveList[k].X)
                _currentTargetPosition.x = Mathf.Lerp(_currentOriginalPosition.x, Stages[_currentStage]._targetPosition.x, lerpRate);

            if (Stages[_currentStage].CurveList[k].Y)
                _currentTargetPosition.y = Mathf.Lerp(_currentOriginalPosition.y, Stages[_currentStage]._targetPosition.y, lerpRate);

            if (Stages[_currentStage].CurveList[k].Z)
                _currentTargetPosition.z = Mathf.Lerp(_currentOriginalPosition.z, Stages[_currentStage]._targetPosition.z, lerpRate);

        }

        if (Local)
            _transform.localPosition = _currentTargetPosition;
        else
            _transform.position = _currentTargetPosition;
    }

    protected override IEnumerator NextStage()
    {
        // The base coroutine waits out the interval, advances the stage and sets the start time
        // while _changingStage stays true.
        yield return StartCoroutine(base.NextStage());

        if (_stageBlocked)
            yield break;

        // Past the last stage the coroutine ends with _changingStage still true, so LateUpdate
        // stops animating.
        if (_currentStage >= _effectInfos.Stages.Count)
            yield break;

        //Cache original position. This value should be updated when we change stage, in case the object is moving. 
        //Otherwise, the object position animation will return to the incorrect position
        _currentOriginalPosition = Local ? _transform.localPosition : _transform.position;
        _currentTargetPosition = _currentOriginalPosition;

        // Axes without a curve take the start coordinate as their target.
        if (!Stages[_currentStage]._hasPosAnimationX)
            Stages[_currentStage]._targetPosition.x = _currentOriginalPosition.x;

        if (!Stages[_currentStage]._hasPosAnimationY)
            Stages[_currentStage]._targetPosition.y = _currentOriginalPosition.y;

        if (!Stages[_currentStage]._hasPosAnimationZ)
            Stages[_currentStage]._targetPosition.z = _currentOriginalPosition.z;

        // Clearing the flag lets LateUpdate resume driving the animation with the new stage.
        _changingStage = false;
    }

    public void AddStage()
    {
        Stages.Add(new FhPositionStage());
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
public class FhPositionStage
{
    [HideInInspector]
    public Vector3 _currentTargetPosition;

    /// <summary>
    /// Holds the baked sum for each axis; on axes without a curve it is overwritten with the start
    /// position whenever the stage begins.
    /// </summary>
    [HideInInspector][SerializeField]
    public Vector3 _targetPosition;

    [HideInInspector][SerializeField]
    public bool _hasPosAnimationX;
    [SerializeField][HideInInspector]
    public bool _hasPosAnimationY;
    [HideInInspector][SerializeField]
    public bool _hasPosAnimationZ;

    public List<FhPositionCurve> CurveList = new List<FhPositionCurve>();

    public void AddCurve()
    {
        CurveList.Add(new FhPositionCurve());
    }

    public void RemoveAllCurves()
    {
        CurveList.Clear();
    }

    public void RemoveCurve(int i)
    {
        CurveList.RemoveAt(i);
    }
}

[Serializable]
public class FhPositionCurve
{
    /// <summary>
    /// These axis flags choose which coordinates this curve drives and which axis targets its
    /// ValueScale adds to.
    /// </summary>
    public bool X;
    public bool Y;
    public bool Z;
    public bool Enabled = true;
    public AnimationCurve AnimationCurve = new AnimationCurve();
    public float ValueScale = 1;
}
