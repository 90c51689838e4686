// Stand-in for the Unity engine: the objects, components and math that the game's scripts use.
// Collider.size and Transform.parent are the stand-in's own, for the host that builds a scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public static GameObject Instantiate(GameObject original) => original.Clone(null);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = original.Clone(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// The object and its children get no more messages and leave the scene at the frame's end.
		public static void Destroy(GameObject obj) => obj?.Kill();
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal bool activeSelf = true, destroyed;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		internal bool live => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.live);

		public void SetActive(bool value) => activeSelf = value;

		/// <summary>
		/// The Transform is not in the component list, so GetComponent&lt;Transform&gt;() gives
		/// null here, unlike Unity, which returns the transform.
		/// </summary>
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

		Component Add(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType))
					Add(required.type);
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.live && g.name == name);

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.live && g.tag == tag);

		internal void Kill()
		{
			destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.Kill();
		}

		// A prefab template is an inactive object; the root of its clone is active.
		internal GameObject Clone(Transform parent)
		{
			var clone = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = parent == null || activeSelf };
			clone.transform.CopyFrom(transform, parent);
			foreach (Component component in components)
				clone.components.Add(component.CopyTo(clone));
			foreach (Transform child in transform.children)
				child.gameObject.Clone(clone.transform);
			return clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public string name => gameObject.name;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject owner)
		{
			// This is a shallow copy: fields that point at the template or its children still
			// point there. Unity's Instantiate instead redirects references inside the copied
			// hierarchy to the clones.
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Renderer : Behaviour
	{
	}

	// A box of size around its object's position.
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		// An impulse on a mass of 1.
		public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z);
	}

	public enum ForceMode
	{
		Impulse
	}

	public enum Space
	{
		World,
		Self
	}

	// A child's position is its parent's plus its own offset.
	public class Transform : Component
	{
		Transform up;
		Vector3 local;
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => up;
			set
			{
				Vector3 at = position;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = at;
			}
		}

		public Vector3 position
		{
			// Unlike Unity, the parent's rotation and scale are not applied to the child's offset.
			get => up == null ? local : up.position + local;
			set => local = up == null ? value : value - up.position;
		}

		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);

		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			rotation = Quaternion.Euler((float)(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}

		public Transform GetChild(int index) => children[index];

		internal void CopyFrom(Transform original, Transform parent)
		{
			up = parent;
			up?.children.Add(this);
			local = original.local;
			rotation = original.rotation;
			localScale = original.localScale;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Quaternion
	{
		readonly float x, y, z, w;

		Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Degrees about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);

		static Quaternion Turn(float ax, float ay, float az, float degrees)
		{
			float s = (float)Math.Sin(degrees * Math.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// The maximum is exclusive for ints, inclusive for floats.
		public static int Range(int min, int max) => generator.Next(min, max);

		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}
