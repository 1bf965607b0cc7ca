// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour), so
// the game's scripts build and run without the engine. Objects are plain C# objects in one world
// that Engine runs a frame at a time. Left out: prefabs and Instantiate, layers, scale, OnEnable and
// OnDisable, enabled on scripts, and finding objects by name or type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>Marks the object for removal at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj) => Engine.MarkDestroyed(obj);

		/// <summary>Keeps the object's root GameObject through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = target is GameObject go ? go.transform : ((Component)target).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keptOnLoad = true;
		}

		// A destroyed object equals null and converts to false, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object obj) => obj != null;
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		bool active = true;

		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Activating an object wakes the scripts that the activation brings into the hierarchy.</summary>
		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy) Engine.AwakeAll(this);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy) Engine.Awake(behaviour);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		/// <summary>This object's components, then its active children's, depth first.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = components.OfType<T>().ToList();
			foreach (Transform child in transform.children)
				if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.TryGetComponent(out T component)) return component;
			return default;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;

		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	/// <summary>Position and rotation relative to the parent; no scale.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		internal Vector3 localPosition = Vector3.zero;
		internal Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	/// <summary>
	/// Base of the game's scripts. The engine finds their messages (Awake, Start, Update...) by name,
	/// private ones too.
	/// </summary>
	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Timer(this, methodName, Engine.time + time));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(t => t.owner == this && t.method == methodName);

		/// <summary>Runs the routine to its first yield now, then on later frames.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
		public void StartCoroutine(string methodName) => Engine.StartRoutine(this, (IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null), methodName);
		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.method == methodName);
	}
}
