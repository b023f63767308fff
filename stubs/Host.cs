// Stand-in for the Unity engine's player loop and scene loading, and the handle that the host program
// (example/) and the tests drive it by: register scenes, load one, run frames, press a key, click a
// drawn button, read what was drawn and logged, and know that the game quit. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public record Drawn(string kind, Rect rect, string name, string text)
	{
		public override string ToString() => $"{kind} {name} {rect} {text}".TrimEnd();
	}

	public static class Host
	{
		/// <summary>
		/// Every frame advances time by exactly this step, scaled by Time.timeScale, whereas Unity
		/// takes deltaTime from real elapsed time, so it varies from frame to frame.
		/// </summary>
		public const float FrameTime = 1 / 30f;
		public static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		public static readonly List<string> log = new List<string>();
		public static List<Drawn> drawn = new List<Drawn>();
		public static bool quit, loaded;
		public static int level = -1;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static bool building;
		internal static double time;
		internal static int? next;
		internal static KeyCode? key, pressed;
		internal static Vector2? click;
		static int frame;
		static List<Routine> routines = new List<Routine>();
		static List<Repeat> repeats = new List<Repeat>();
		static List<(Object obj, double at)> doomed = new List<(Object, double)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		class Routine { public MonoBehaviour owner; public IEnumerator body; public double until; public int frame; }
		class Repeat { public MonoBehaviour owner; public string method; public double at; public float rate; }

		public static void Scene(int index, string name, Action build) => scenes[index] = (name, build);
		public static void Press(KeyCode keyCode) => pressed = keyCode;

		/// <summary>
		/// Clicks the middle of the button last drawn with that style; the next frame's GUI takes it.
		/// </summary>
		public static void Click(string style)
		{
			var r = drawn.LastOrDefault(d => d.kind == "button" && d.name == style)?.rect ?? throw new ArgumentException("no button " + style + " on screen");
			click = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		}

		public static void Write(string line)
		{
			log.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>
		/// A fresh start, as on a newly installed game: no saved preferences, time at 0.
		/// </summary>
		public static void Reset()
		{
			PlayerPrefs.prefs.Clear();
			log.Clear();
			Time.timeScale = 1;
			time = 0;
			quit = false;
			pressed = null;
			Random.next = new System.Random(0);
		}

		public static void Load(int index)
		{
			foreach (var g in scene.ToList())
				Kill(g);
			routines.Clear();
			repeats.Clear();
			doomed.Clear();
			touching.Clear();
			next = null;
			level = index;
			loaded = true;
			Write($"[scene] {index} {scenes[index].name}");
			building = true;
			scenes[index].build();
			building = false;
			foreach (var c in Components())
				Wake(c);
		}

		/// <summary>
		/// Takes a built object out of the scene: it is only copied in by Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject g)
		{
			foreach (var t in g.Tree())
				scene.Remove(t);
			return g;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			loaded = false;
			key = pressed;
			pressed = null;
			Time.deltaTime = Time.timeScale * FrameTime;
			time += Time.deltaTime;
			var all = Components();
			var live = all.OfType<MonoBehaviour>().ToList();
			foreach (var c in live.Where(c => c && !c.started && c.gameObject.live))
			{
				Wake(c);
				c.started = true;
				Call(c, "Start");
			}
			Each(live, "Update");
			foreach (var r in routines.ToList())
				if (!r.owner)
					routines.Remove(r);
				else if (r.frame < frame && r.owner.gameObject.live && time >= r.until - 1e-4)
					Step(r);
			foreach (var r in repeats.ToList())
				while (r.owner && time >= r.at - 1e-4)
				{
					r.at += r.rate;
					Call(r.owner, r.method);
				}
			Each(live, "LateUpdate");
			foreach (var a in all.OfType<Animator>())
				Each(a.gameObject.components.OfType<MonoBehaviour>().ToList(), "OnAnimatorIK");
			Move();
			// As in Unity, a click is an event of its own for OnGUI, before the repaint that is recorded.
			if (click != null)
				Each(live, "OnGUI");
			click = null;
			drawn = new List<Drawn>();
			Each(live, "OnGUI");
			key = null;
			foreach (var d in doomed.ToList())
				if (time >= d.at - 1e-4)
				{
					doomed.Remove(d);
					Kill(d.obj);
				}
			if (next is int n)
				Load(n);
		}

		/// <summary>
		/// Velocities move their objects; an overlap that begins this frame sends OnTriggerEnter to both
		/// objects where either is a trigger, else OnCollisionEnter.
		/// </summary>
		static void Move()
		{
			// In this stub only velocity moves bodies: no gravity, drag or push-apart. Unity's
			// physics applies gravity to a Rigidbody that uses it and separates colliding solids.
			foreach (var b in Components().OfType<Rigidbody>())
				b.transform.position += b.velocity * Time.deltaTime;
			var cols = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (Root(a.transform) == Root(b.transform) || !Overlap(a, b))
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)) || touching.Contains((b, a)))
						continue;
					// Messages go out here even when neither object has a Rigidbody; Unity sends
					// trigger and collision messages only when at least one of the pair has one.
					if (a.isTrigger || b.isTrigger)
					{
						Send(a.gameObject, "OnTriggerEnter", b);
						Send(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			touching = now;
		}

		static Transform Root(Transform t) => t.parentTransform == null ? t : Root(t.parentTransform);

		/// <summary>
		/// Boxes are compared along the world axes by position and size alone, ignoring rotation,
		/// whereas Unity tests each collider's actual shape as it is rotated.
		/// </summary>
		static bool Overlap(Collider a, Collider b)
		{
			Vector3 p = a.transform.position, q = b.transform.position;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(p[i] - q[i]) * 2 >= a.size[i] + b.size[i])
					return false;
			return true;
		}

		static void Send(GameObject g, string method, object arg)
		{
			foreach (var c in g.components.ToList())
				if (c && g.live)
					Call(c, method, arg);
		}

		static void Each(List<MonoBehaviour> list, string method)
		{
			foreach (var c in list)
				if (c && c.started && c.gameObject.live)
					Call(c, method);
		}

		public static List<GameObject> Live() => scene.Where(g => g.live).ToList();
		internal static List<Component> Components() => Live().SelectMany(g => g.components).ToList();
		internal static IEnumerable<Collider> Colliders() => Components().OfType<Collider>();

		internal static void Wake(Component c)
		{
			if (c.awoken)
				return;
			c.awoken = true;
			Call(c, "Awake");
		}

		/// <summary>
		/// Calls the method of that name, of any access, passing arg where it takes one.
		/// </summary>
		internal static bool Call(Component c, string method, object arg = null)
		{
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			r.frame = frame;
			if (!r.body.MoveNext())
				routines.Remove(r);
			else
				r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
		}

		internal static void InvokeRepeating(MonoBehaviour owner, string method, float delay, float rate) =>
			repeats.Add(new Repeat { owner = owner, method = method, at = time + delay, rate = rate });

		internal static void Destroy(Object obj, float t) => doomed.Add((obj, time + t));

		static void Kill(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component c)
				c.gameObject.components.Remove(c);
			if (!(obj is GameObject g))
				return;
			g.transform.parentTransform?.children.Remove(g.transform);
			foreach (var t in g.Tree().ToList())
			{
				t.destroyed = true;
				t.components.ForEach(k => k.destroyed = true);
				scene.Remove(t);
			}
		}

		/// <summary>
		/// Instantiate's copy: references that point into the copied hierarchy point into the copy.
		/// </summary>
		internal static GameObject Copy(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Clone(original, null, map);
			foreach (var c in map.Values.OfType<MonoBehaviour>())
				for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n))
							f.SetValue(c, n);
						else if (f.GetValue(c) is Object[] a)
						{
							a = (Object[])a.Clone();
							for (int i = 0; i < a.Length; i++)
								if (a[i] is not null && map.TryGetValue(a[i], out n))
									a[i] = n;
							f.SetValue(c, a);
						}
			foreach (var g in copy.Tree().Where(g => g.live))
				g.components.ForEach(Wake);
			return copy;
		}

		static GameObject Clone(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			var n = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
			n.transform.parentTransform = parent;
			parent?.children.Add(n.transform);
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localEulerAngles = g.transform.localEulerAngles;
			map[g] = n;
			map[g.transform] = n.transform;
			foreach (var c in g.components.Where(c => !(c is Transform)))
			{
				var k = (Component)c.Copy();
				k.gameObject = n;
				k.awoken = k.started = false;
				n.components.Add(k);
				map[c] = k;
			}
			foreach (var t in g.transform.children)
				Clone(t.gameObject, n.transform, map);
			return n;
		}
	}
}
