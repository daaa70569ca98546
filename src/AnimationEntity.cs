using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a clip on the object's Animator and calls back once the clip has run its length.
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimationEntity : MonoBehaviour
{
	public delegate void OnAnimationFinishDelegate(AnimationEntity animationEntity);

	private Animator _animator;
	private Coroutine _finishCoroutine;

	void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	public void Play(string animationName, OnAnimationFinishDelegate onFinish, bool restart)
	{
		AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo(0);
		// A clip already playing goes on unless restart is asked for.
		if (restart || !state.IsName(animationName) || state.normalizedTime >= 1)
		{
			_animator.Play(animationName, 0, 0f);
		}

		if (_finishCoroutine != null)
		{
			StopCoroutine(_finishCoroutine);
		}
		_finishCoroutine = StartCoroutine(WaitForFinish(onFinish));
	}

	private IEnumerator WaitForFinish(OnAnimationFinishDelegate onFinish)
	{
		AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo(0);
		yield return new WaitForSeconds((1 - state.normalizedTime) * state.length);
		_finishCoroutine = null;
		if (onFinish != null)
		{
			onFinish(this);
		}
	}
}
