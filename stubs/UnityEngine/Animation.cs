// Stand-in for the Unity engine's Animator: SetTrigger or Play runs the clip of that name from the
// controller the scene gave it, sending each AnimationEvent by message when its time passes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> _events = new List<AnimationEvent>();
		// Settable here, as the clip's curves that fix it in Unity are not kept.
		public float length { get; set; }
		public AnimationEvent[] events { get { return _events.ToArray(); } }
		public void AddEvent(AnimationEvent evt) { _events.Add(evt); }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal string Name;
		public float length { get; internal set; }
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) { return Name == name; }
	}

	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController m_Controller;
		AnimationClip _clip;
		float _time, _from;

		public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }

		public void SetTrigger(string name) { Play(name, 0, 0f); }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			AnimationClip clip = m_Controller == null ? null : m_Controller.animationClips.FirstOrDefault(c => c.name == stateName);
			if (clip == null) return;
			if (clip == _clip && float.IsNegativeInfinity(normalizedTime)) return;
			_clip = clip;
			_time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * clip.length;
			_from = _time - 1E-06f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			if (_clip == null) return new AnimatorStateInfo();
			return new AnimatorStateInfo { Name = _clip.name, length = _clip.length, normalizedTime = _clip.length > 0 ? _time / _clip.length : 1f };
		}

		// Moves the clip on by the frame's time and sends the events whose time has passed.
		internal void Advance()
		{
			if (_clip == null || _from >= _clip.length) return;
			_time = Mathf.Min(_time + Time.deltaTime, _clip.length);
			AnimationClip clip = _clip;
			foreach (AnimationEvent e in clip.events.Where(e => e.time > _from && e.time <= _time).ToArray())
			{
				bool received = false;
				foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				{
					var m = Messages.Find(mb.GetType(), e.functionName);
					if (m == null) continue;
					received = true;
					System.Type p = m.GetParameters().Select(x => x.ParameterType).FirstOrDefault();
					Messages.Invoke(mb, m, p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(string) ? (object)e.stringParameter : null);
				}
				if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver!");
				if (_clip != clip) return;
			}
			_from = _time;
		}
	}
}
