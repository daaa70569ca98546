// Stand-in for the NGUI plug-in's click handling (UIButton, UIEventListener, EventDelegate): the host
// sends OnClick to the tapped object, as NGUI's camera would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// Calls a parameterless method of target by name (public or not), as the Unity inspector wires it.
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (mTarget == null) return;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(mTarget, null);
				return;
			}
		}
		throw new MissingMethodException(mTarget.GetType().Name, mMethodName);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) list[i].Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}
