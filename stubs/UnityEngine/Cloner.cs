// Stand-in for the Unity engine's Instantiate: copies what Unity serializes (public and
// [SerializeField] fields, arrays, lists and [Serializable] classes, but no arrays of arrays)
// through the whole hierarchy, pointing references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var component = original as Component;
			// An original that is neither a GameObject nor a Component fails this cast, while
			// Unity's Instantiate also copies other objects such as a ScriptableObject.
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component).ToArray()) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.SetActive(source.activeSelf);
			return map[original];
		}

		// The copy of the root starts inactive so that nothing wakes before its fields are set.
		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			if (parent == null) go.SetActive(false);
			else
			{
				go.SetActive(source.activeSelf);
				go.transform.SetParent(parent, false);
			}
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.Components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType());
				cc._gameObject = go;
				go.Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform) CopyHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
					if ((f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0 || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialized(from.GetType()))
			{
				object value;
				if (TryCopy(f.GetValue(from), map, out value)) f.SetValue(to, value);
			}
		}

		static bool TryCopy(object v, Dictionary<Object, Object> map, out object copy)
		{
			copy = v;
			// A null field whose type is a [Serializable] class stays null in the copy, whereas
			// Unity's serializer gives such a field a new instance.
			if (v == null || v is string || v.GetType().IsValueType) return true;
			var o = v as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) copy = mapped;
				return true;
			}
			Type type = v.GetType();
			var array = v as Array;
			if (array != null && type.GetElementType().IsArray) return false;
			if (array != null)
			{
				Array a = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (TryCopy(array.GetValue(i), map, out e)) a.SetValue(e, i);
				}
				copy = a;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object e;
					list.Add(TryCopy(item, map, out e) ? e : null);
				}
				copy = list;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is IDictionary))
			{
				copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, copy, map);
				return true;
			}
			return false;
		}
	}
}
