// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and the coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int ids;
		internal readonly int id = ++ids;
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object tests false and equals null, as in the engine.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Host.Destroy(obj); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static Object[] FindObjectsOfType(Type type) { return Host.FindAll(type); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelf_ = true;
		readonly Transform tr;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Host.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public bool activeInHierarchy { get { return activeSelf_ && !destroyed && (ReferenceEquals(tr.parent, null) || tr.parent.go.activeInHierarchy); } }

		// An inactive object gets no messages and is not found; it is woken when it becomes active.
		public void SetActive(bool value) { activeSelf_ = value; if (value) Host.AwakeTree(this); }

		public Component AddComponent(Type type) { return Host.Add(this, type); }
		public Component AddComponent(string className) { return Host.Add(this, Host.FindType(className)); }

		public Component GetComponent(Type type) { return comps.Find(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return comps.Find(c => c.GetType().Name == type && !c.destroyed); }
		public Component[] GetComponents(Type type) { return Host.Typed(type, comps.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed)); }

		public Component GetComponentInChildren(Type type) { var a = GetComponentsInChildren(type); return a.Length > 0 ? a[0] : null; }
		public Component[] GetComponentsInChildren(Type type)
		{
			var list = new List<Component>();
			Collect(this, type, list);
			return Host.Typed(type, list);
		}

		static void Collect(GameObject g, Type type, List<Component> list)
		{
			if (!g.activeInHierarchy) return;
			list.AddRange(g.comps.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed));
			foreach (var ch in g.tr.children) Collect(ch.go, type, list);
		}

		public void SendMessage(string methodName) { Host.SendMessage(this, methodName); }

		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }

		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Camera camera { get { return go.camera; } }
	}

	public class Behaviour : Component
	{
		internal bool en = true, awoken, started;
		/// <summary>
		/// Setting enabled only stores the flag; Unity also calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get { return en; } set { en = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Anything the engine waits on while keepWaiting is true (WWW).
	internal interface IYieldWait { bool keepWaiting { get; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;
		internal double until;
		internal int frame;
		internal Coroutine waiter;

		// Runs to the next yield and notes what it waits on; an exception is printed and ends this coroutine only.
		internal void Resume()
		{
			while (true)
			{
				object y;
				try
				{
					if (!routine.MoveNext()) { Finish(); return; }
					y = routine.Current;
				}
				catch (Exception e) { Host.LogException(e); Finish(); return; }
				frame = Host.frame;
				wait = y;
				if (y is WaitForSeconds) until = Host.time + ((WaitForSeconds)y).seconds;
				else if (y is IEnumerator) { var c = Host.StartCoroutine(owner, (IEnumerator)y); if (c.done) continue; c.waiter = this; wait = c; }
				else if (y is Coroutine) { var c = (Coroutine)y; if (c.done) continue; c.waiter = this; }
				return;
			}
		}

		internal bool Ready()
		{
			if (done || frame >= Host.frame) return false;
			if (wait is WaitForSeconds) return Host.time + 1e-5 >= until;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is IYieldWait) return !((IYieldWait)wait).keepWaiting;
			return true;
		}

		void Finish()
		{
			done = true;
			var w = waiter; waiter = null;
			if (w != null && !w.done && w.wait == this) w.Resume();
		}
	}
}
