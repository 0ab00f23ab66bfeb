// Stand-in for Unity's UnityEngine.Object, not Unity: names, the null test of destroyed objects, Instantiate
// (a copy of what Unity serializes), Destroy at the end of the frame, DontDestroyOnLoad, FindObjectsOfType.
// Also the defaults Unity gives serialized fields, and the TextAsset placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// false for null and for destroyed objects
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aGone = !a, bGone = !b;
			if (aGone || bGone) return aGone && bGone;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original)
		{
			Transform from = Owner(original).transform;
			return Instantiate(original, from.position, from.rotation);
		}

		// copies the original's object and its children, with references inside them pointing to the copies
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = Owner(original);
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			List<Component> originals = new List<Component>();
			GameObject root = Copy(source, null, copies, originals);
			foreach (Component c in originals) Serialized.Copy(c, copies[c], copies, 0);
			root.name = source.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (Component c in originals) Player.Awaken((Component)copies[c]);
			return copies[original];
		}

		static GameObject Owner(Object o)
		{
			GameObject g = o as GameObject;
			return ReferenceEquals(g, null) ? ((Component)o).gameObject : g;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies, List<Component> originals)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			copy.transform.Link(parent);
			copies[source] = copy;
			foreach (Component c in source.components)
			{
				copies[c] = c is Transform ? copy.transform : copy.Add(c.GetType());
				originals.Add(c);
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, copies, originals);
			return copy;
		}

		// a GameObject with its children, or a component alone, at the end of the frame (after t seconds)
		public static void Destroy(Object obj, float t = 0)
		{
			if (obj) Player.Later(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Owner(target).transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// live components of the type, in an array of that type
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in Player.All<Component>())
			{
				if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
	}

	// A text file shipped with the game (the host constructs it with its text).
	public class TextAsset : Object
	{
		public string text;

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	// What Unity serializes of a component: public and [SerializeField] fields of primitives, strings, enums,
	// structs, Object references, arrays and List<> of those, and [Serializable] classes of the game.
	static class Serialized
	{
		static Dictionary<Type, FieldInfo[]> fieldsOf = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldsOf.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> found = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Kind(f.FieldType)) found.Add(f);
				}
			}
			fields = found.ToArray();
			fieldsOf[type] = fields;
			return fields;
		}

		static bool Kind(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Kind(t.GetElementType());
			if (IsList(t)) return Kind(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Record(t);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// a [Serializable] class of the game's own (not ArrayList, Hashtable and the like)
		static bool Record(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Unity's defaults: null strings "", null arrays and lists empty, null [Serializable] classes new
		internal static void Fill(object target, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(target);
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t) || Record(t)) v = New(t);
					else continue;
					f.SetValue(target, v);
				}
				if (Record(t)) Fill(v, depth + 1);
			}
		}

		internal static void Copy(object from, object to, Dictionary<Object, Object> copies, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				f.SetValue(to, Value(f.GetValue(from), f.FieldType, f.GetValue(to), copies, depth));
			}
		}

		// the copy's value for a field (mine: what the copy's constructor gave it)
		static object Value(object v, Type t, object mine, Dictionary<Object, Object> copies, int depth)
		{
			if (v == null) return typeof(Object).IsAssignableFrom(t) ? null : mine;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object copy;
				return copies.TryGetValue(o, out copy) ? copy : o;
			}
			if (t.IsValueType || v is string) return v;
			Array array = v as Array;
			if (array != null)
			{
				Type e = t.GetElementType();
				Array result = Array.CreateInstance(e, array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(Value(array.GetValue(i), e, null, copies, depth), i);
				return result;
			}
			if (IsList(t))
			{
				Type e = t.GetGenericArguments()[0];
				IList result = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) result.Add(Value(item, e, null, copies, depth));
				return result;
			}
			if (depth > 7) return mine;
			object record = mine != null && mine.GetType() == v.GetType() ? mine : New(v.GetType());
			Copy(v, record, copies, depth + 1);
			return record;
		}
	}
}
