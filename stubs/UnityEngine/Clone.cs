// Stand-in for the engine's Instantiate: clones a whole hierarchy, copies the serialized fields
// (public or [SerializeField]) and points references inside the hierarchy at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original is Component ? ((Component)(Object)original).gameObject : original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> added = new List<Component>();
			GameObject clone = CloneObject(source, map, added);
			clone.name = source.name + "(Clone)";
			if (parent != null)
			{
				clone.transform.SetParent(parent, false);
			}
			if (placed)
			{
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				}
			}
			foreach (Component component in added)
			{
				Host.Added(component);
			}
			return (T)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<Component> added)
		{
			GameObject clone = new GameObject(source.name, source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			clone.tag = source.tag;
			clone._activeSelf = source._activeSelf;
			clone.transform.CopyLocalValues(source.transform);
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component component in source._components)
			{
				if (component is Transform || component._destroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				copy._gameObject = clone;
				clone._components.Add(copy);
				map[component] = copy;
				added.Add(copy);
			}
			foreach (Transform child in source.transform._children)
			{
				GameObject childClone = CloneObject(child.gameObject, map, added);
				childClone.transform._parent = clone.transform;
				clone.transform._children.Add(childClone.transform);
			}
			return clone;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Public fields marked NonSerialized are copied here too, and a reference of
					// any other type (a Dictionary, say) ends up shared by original and clone.
					// Unity's Instantiate goes through serialization, so it leaves both kinds at
					// whatever the new component's field initializers give.
					if (!(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}
					field.SetValue(to, CopyValue(field.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			Object obj = value as Object;
			if (!(obj is null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			return value;
		}
	}
}
