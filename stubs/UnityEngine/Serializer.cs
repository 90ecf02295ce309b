// Stand-in for the Unity engine: not Unity's code. What Unity's serializer does to a component's fields: a new
// component's serialized strings, arrays, lists and serializable classes are never null, and Instantiate copies
// the serialized fields, pointing references inside the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serializer
	{
		private static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (var t = type; t != typeof(Component); t = t.BaseType)
			{
				// Static fields are left out, as in Unity, but readonly fields pass here, while
				// Unity does not serialize them.
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Engine components keep all their state; the scripts' fields follow Unity's rules.
					if (t.Assembly == typeof(Object).Assembly || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)))
						yield return f;
				}
			}
		}

		private static bool Serializable(Type t)
		{
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
		}

		internal static void SetDefaults(Component component)
		{
			foreach (var f in Fields(component.GetType()))
			{
				var t = f.FieldType;
				if (f.GetValue(component) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType)
					continue;
				if (t == typeof(string))
					f.SetValue(component, "");
				else if (t.IsArray)
					f.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(component, Activator.CreateInstance(t));
			}
		}

		internal static void Copy(Component original, Component copy, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(original.GetType()))
				f.SetValue(copy, CopyValue(f.GetValue(original), map));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array array)
			{
				var items = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					items.SetValue(CopyValue(array.GetValue(i), map), i);
				return items;
			}
			if (value is IList list)
			{
				var items = (IList)Activator.CreateInstance(list.GetType());
				foreach (var item in list)
					items.Add(CopyValue(item, map));
				return items;
			}
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			var copy = Activator.CreateInstance(value.GetType());
			// Only public fields of a nested class are copied here, while Unity also copies its
			// private fields marked SerializeField.
			foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				f.SetValue(copy, CopyValue(f.GetValue(value), map));
			return copy;
		}
	}
}
