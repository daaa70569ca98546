using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FhEffectHandler : MonoBehaviour
{
    [SerializeField][HideInInspector]
    protected int _currentStage;

    [HideInInspector][SerializeField]
    protected Transform _transform;

    protected float _startTime;
    protected float _elapsedRate;
    protected bool _changingStage;
    protected bool _stageBlocked;

    [HideInInspector]
    public FhEffectInfo _effectInfos;

    protected virtual void Awake() { }

    void OnEnable()
    {
        ClearAnimation();
        _currentStage = -1;
        _stageBlocked = false;
        StartCoroutine(NextStage());
    }

    public virtual void ClearAnimation() { }

    public virtual void InitAnimationBake()
    {
        _effectInfos = GetComponent<FhEffectInfo>();

        _transform = transform;
    }

    protected virtual void LateUpdate()
    {
        if (_currentStage == -1)
            return;

        if (_changingStage)
            return;

        _elapsedRate = (Time.time - _startTime) / _effectInfos.Stages[_currentStage].Duration;

        if (_elapsedRate >= 1)
        {
            //If the stage has to repeat
            if (_effectInfos.Stages[_currentStage].Repeat)
            {
                //we need to take Loop interval as start delay and after that reset elapsed rate to 0 and execute update animation to get the position 0
                _startTime = Time.time + _effectInfos.Stages[_currentStage].LoopInterval;

                _elapsedRate = 0;

                UpdateAnimation(1);
            }
            else //Next animation is going to be executed
                StartCoroutine(NextStage());
        }
        else
            UpdateAnimation(_elapsedRate);
    }

    public virtual void UpdateAnimation(float elapsedRate)
    {
        if (_currentStage == -1)
            return;
    }

    protected virtual IEnumerator NextStage()
    {
        if (_stageBlocked)
            yield break;

        _changingStage = true;

        if (_currentStage != -1)
            yield return new WaitForSeconds(_effectInfos.Stages[_currentStage].NextStageInterval);

        _currentStage++;

        if (_currentStage >= _effectInfos.Stages.Count)
            yield break;

        _startTime = Time.time;
    }

    public virtual void Stop(bool immediate)
    {
        if (!immediate)
        {
            //If we are in the last animation play all of them again from the first
            if (_currentStage >= _effectInfos.Stages.Count - 1)
                _currentStage = -1;
            StartCoroutine(NextStage());
        }
        else
            _stageBlocked = true;
    }
}
