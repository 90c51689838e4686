// Stand-in for the Unity engine: its frame loop, messages, coroutines, keyboard, clock and scene
// loading. Engine.Step, Input.SetAxis and Input.PressKey are the stand-in's own, for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Wait> waits = new List<Wait>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static double clock;
		static long frame;

		record Wait(MonoBehaviour owner, double at, long frame, Action run);

		// One frame of dt seconds.
		public static void Step(float dt)
		{
			frame++;
			clock += dt;
			Time.deltaTime = dt;
			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.started && script.enabled && script.gameObject.live)
				{
					script.started = true;
					script.Send("Start");
				}
			}
			// In this stub FixedUpdate runs once per Step, whatever dt is, unlike Unity, which
			// calls it on its own fixed timestep.
			Send("FixedUpdate");
			foreach (Rigidbody body in Live<Rigidbody>().Where(body => !body.isKinematic))
			{
				body.velocity.y -= 9.81f * dt;
				body.transform.position += body.velocity * dt;
			}
			Contacts();
			Send("Update");
			foreach (Wait wait in waits.Where(wait => clock >= wait.at && frame >= wait.frame).ToList())
			{
				waits.Remove(wait);
				// Only destruction cancels a pending coroutine step here; Unity also stops an
				// object's coroutines when the object is deactivated.
				if (!wait.owner.gameObject.destroyed)
					wait.run();
			}
			objects.RemoveAll(g => g.destroyed);
			Input.pressed.Clear();
		}

		static List<MonoBehaviour> Scripts() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

		static List<T> Live<T>() => objects.Where(g => g.live).SelectMany(g => g.components).OfType<T>().ToList();

		static void Send(string message)
		{
			foreach (MonoBehaviour script in Scripts())
				script.SendIfAwake(message);
		}

		// OnTriggerEnter goes to both sides when two collider boxes begin to overlap.
		static void Contacts()
		{
			// Any two live colliders trigger here, unlike Unity, which sends OnTriggerEnter only
			// when one is a trigger and a Rigidbody takes part.
			List<Collider> colliders = Live<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (Overlap(colliders[i], colliders[j]))
						now.Add((colliders[i], colliders[j]));
			foreach ((Collider a, Collider b) in now.Except(touching).ToList())
			{
				Enter(a, b);
				Enter(b, a);
			}
			touching = now;
		}

		static void Enter(Collider side, Collider other)
		{
			foreach (MonoBehaviour script in side.gameObject.components.OfType<MonoBehaviour>().ToList())
				script.SendIfAwake("OnTriggerEnter", other);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
			return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
		}

		internal static void Later(MonoBehaviour owner, double delay, long frames, Action run) => waits.Add(new Wait(owner, clock + delay, frame + frames, run));

		// Runs a coroutine to its next yield: WaitForSeconds resumes it that much later, anything else next frame.
		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext())
				return;
			var wait = routine.Current as WaitForSeconds;
			Later(owner, wait == null ? 0 : wait.seconds, wait == null ? 1 : 0, () => Resume(owner, routine));
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		public void Invoke(string methodName, float time) => Engine.Later(this, time, 0, () => Send(methodName));

		public static void print(object message) => Console.WriteLine(message);

		// Messages reach started, enabled scripts of live, active objects.
		internal void SendIfAwake(string message, params object[] args)
		{
			if (started && enabled && gameObject.live)
				Send(message, args);
		}

		internal void Send(string message, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time => (float)Engine.clock;
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> pressed = new HashSet<string>();

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

		public static bool GetKeyDown(string name) => pressed.Contains(name);

		// An axis keeps the value the host sets; a key the host presses is down in the next frame.
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		public static void PressKey(string name) => pressed.Add(name);
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; } = "";

		// Unloads the scene; the host builds the next one.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			foreach (GameObject g in Engine.objects)
				g.destroyed = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
