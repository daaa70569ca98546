// Helpers for building a scene in code the way a scene file holds it: everything is made under an
// inactive root, every field set, and only then is the root activated (Awake, OnEnable, Start).
using UnityEngine;

public static class SceneKit
{
	// Clears the world and starts an inactive scene root.
	public static Transform Begin(string name)
	{
		Engine.Reset();
		var root = new GameObject(name);
		root.SetActive(false);
		return root.transform;
	}

	public static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// A new object under parent holding a T.
	public static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		return Make(name, parent, x, y).AddComponent<T>();
	}

	// A tappable UIButton whose onClick calls target's method, as the inspector wires it.
	public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, float x = 0, float y = 0)
	{
		GameObject go = Make(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		var button = go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	public static void Activate(Transform root)
	{
		root.gameObject.SetActive(true);
	}
}
