// Stand-in for the game engine's player loop: the scene's objects, the messages found by name on
// their scripts, and one frame of start, fixed steps with physics, update, late update and GUI.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class SceneLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
		/// <summary>
		/// Only these messages are ever sent here, unlike Unity, which also sends OnEnable,
		/// OnDisable, OnDestroy, OnTriggerExit and others.
		/// </summary>
		static readonly string[] names = { "Awake", "Start", "Update", "FixedUpdate", "LateUpdate", "OnGUI", "OnTriggerEnter" };
		static Action build;
		static bool loading;
		static float fixedTime;

		internal static List<GameObject> Objects { get { return objects; } }

		internal static void Add(GameObject go)
		{
			objects.Add(go);
		}

		/// <summary>Destroys the scene, builds it again and wakes its active objects in creation order.</summary>
		internal static void Load(Action buildScene)
		{
			build = buildScene;
			// The old scene's objects are only flagged as destroyed, with no OnDisable or
			// OnDestroy call, unlike Unity, which sends those when a scene is unloaded.
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			Physics.Reset();
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.asset && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) WakeComponent(c);
		}

		internal static void MarkAsset(GameObject go)
		{
			go.asset = true;
			foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
		}

		/// <summary>Wakes the object and its children that are active and not yet awake.</summary>
		internal static void Wake(GameObject go)
		{
			if (loading || go.asset || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) WakeComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static void WakeComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awake || loading || c.gameObject.asset || !c.gameObject.activeInHierarchy || b.destroyed) return;
			b.awake = true;
			Bind(b);
			behaviours.Add(b);
			if (b.awakeMessage != null) b.awakeMessage();
		}

		static void Bind(MonoBehaviour b)
		{
			MethodInfo[] found;
			if (!messages.TryGetValue(b.GetType(), out found))
			{
				found = new MethodInfo[names.Length];
				for (int n = 0; n < names.Length; n++)
				{
					for (Type t = b.GetType(); t != typeof(MonoBehaviour) && found[n] == null; t = t.BaseType)
					{
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (m.Name == names[n] && m.GetParameters().Length == (n == 6 ? 1 : 0))
							{
								found[n] = m;
								break;
							}
						}
					}
				}
				messages[b.GetType()] = found;
			}
			b.awakeMessage = Message(b, found[0]);
			b.startMessage = Message(b, found[1]);
			b.updateMessage = Message(b, found[2]);
			b.fixedUpdateMessage = Message(b, found[3]);
			b.lateUpdateMessage = Message(b, found[4]);
			b.guiMessage = Message(b, found[5]);
			if (found[6] != null) b.triggerMessage = (Action<Collider>)Delegate.CreateDelegate(typeof(Action<Collider>), b, found[6]);
		}

		static Action Message(MonoBehaviour b, MethodInfo m)
		{
			return m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), b, m);
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static IEnumerable<SphereCollider> Colliders()
		{
			foreach (GameObject go in objects)
			{
				if (go.asset || !go.activeInHierarchy) continue;
				SphereCollider s = go.GetComponent<SphereCollider>();
				if (s != null) yield return s;
			}
		}

		internal static IEnumerable<Rigidbody> Bodies()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.asset || !go.activeInHierarchy) continue;
				Rigidbody r = go.GetComponent<Rigidbody>();
				if (r != null) yield return r;
			}
		}

		internal static IEnumerable<AudioSource> Sources()
		{
			foreach (GameObject go in objects)
			{
				if (go.asset || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is AudioSource) yield return (AudioSource)c;
			}
		}

		internal static void SendTrigger(GameObject go, Collider other)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awake && !b.destroyed && b.triggerMessage != null) b.triggerMessage(other);
			}
		}

		/// <summary>One frame: starts, fixed steps while timeScale > 0, updates, GUI, then a pending reload.</summary>
		internal static void Frame()
		{
			Time.realtimeSinceStartup += Time.frameTime;
			Time.time += Time.deltaTime;

			MonoBehaviour[] list;
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started || !Live(b)) continue;
				b.started = true;
				if (b.startMessage != null) b.startMessage();
			}

			fixedTime += Time.frameTime * Time.timeScale;
			while (Time.timeScale > 0 && fixedTime >= Time.frameTime * 0.999f)
			{
				fixedTime -= Time.frameTime;
				Time.inFixedStep = true;
				try
				{
					list = behaviours.ToArray();
					foreach (MonoBehaviour b in list)
						if (b.fixedUpdateMessage != null && b.started && Live(b)) b.fixedUpdateMessage();
					Physics.Step(Time.frameTime);
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}

			list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (b.updateMessage != null && b.started && Live(b)) b.updateMessage();
			foreach (MonoBehaviour b in list)
				if (b.lateUpdateMessage != null && b.started && Live(b)) b.lateUpdateMessage();

			GUI.BeginFrame();
			Host.drawn.Clear();
			// OnGUI runs once per frame here, unlike Unity, which calls it once for each GUI
			// event, so several times a frame.
			foreach (MonoBehaviour b in list)
				if (b.guiMessage != null && b.started && Live(b)) b.guiMessage();

			foreach (AudioSource source in Sources()) source.Advance(Time.frameTime);

			if (Application.loadRequested)
			{
				Application.loadRequested = false;
				Load(build);
			}
		}
	}
}
