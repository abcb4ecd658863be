// Stand-in for the Unity engine's player loop (it can't run here): scene loading through builders
// that the host registers, Awake/Start/Update/OnDestroy and other messages found by name,
// end-of-frame destruction, and the physics contacts that the host delivers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Runner
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static bool buildingAssets;
		public static string currentScene = string.Empty;
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static List<Object> _toDestroy = new List<Object>();
		static List<MonoBehaviour> _pendingAwake;
		static string _pendingScene;
		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		public static void registerScene(string name, Action build) { _scenes[name] = build; }
		internal static void requestLoad(string name) { _pendingScene = name; }

		// Builds objects as a scene file would: every Awake runs once the whole scene is made.
		public static void build(Action builder)
		{
			_pendingAwake = new List<MonoBehaviour>();
			builder();
			List<MonoBehaviour> pending = _pendingAwake;
			_pendingAwake = null;
			foreach (MonoBehaviour b in pending) awake(b);
		}

		public static void loadScene(string name)
		{
			if (!_scenes.ContainsKey(name)) throw new ArgumentException("no scene named " + name);
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) destroyLater(g);
			flushDestroy();
			currentScene = name;
			build(_scenes[name]);
		}

		// Ends every object, kept ones too, as quitting the player would.
		public static void reset()
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) destroyLater(g);
			flushDestroy();
			_pendingScene = null;
			currentScene = string.Empty;
			Input.endFrame();
		}

		public static void frame(float dt)
		{
			Time.advance(dt);
			List<MonoBehaviour> all = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in all)
			{
				if (runs(b) && !b.started) { b.started = true; send(b, "Start"); }
			}
			foreach (MonoBehaviour b in all)
			{
				if (runs(b) && b.started) send(b, "Update");
			}
			flushDestroy();
			Input.endFrame();
			if (_pendingScene != null)
			{
				string s = _pendingScene;
				_pendingScene = null;
				loadScene(s);
			}
		}

		static bool runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		public static GameObject find(string name)
		{
			return objects.FirstOrDefault(g => (g.name == name || g.tag == name) && g.activeInHierarchy);
		}

		// A contact between two objects, as the physics engine would report it: after their Start.
		public static void contact(GameObject a, GameObject b)
		{
			foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>().Concat(b.GetComponents<MonoBehaviour>()))
			{
				if (runs(m) && !m.started) { m.started = true; send(m, "Start"); }
			}
			// An object without a collider gets a box collider here, where Unity would report no
			// contact at all.
			Collider2D ca = a.GetComponent<Collider2D>() ?? a.AddComponent<BoxCollider2D>();
			Collider2D cb = b.GetComponent<Collider2D>() ?? b.AddComponent<BoxCollider2D>();
			foreach (var (self, other, col) in new[] { (a, b, cb), (b, a, ca) })
			{
				foreach (MonoBehaviour m in self.GetComponents<MonoBehaviour>())
				{
					// Both messages go to every behaviour, whereas Unity sends OnTriggerEnter2D
					// only when a trigger collider is involved and OnCollisionEnter2D otherwise.
					send(m, "OnTriggerEnter2D", col);
					send(m, "OnCollisionEnter2D", new Collision2D { gameObject = other, collider = col });
				}
			}
		}

		public static void broadcast(string message, object value = null)
		{
			foreach (GameObject g in objects.ToList()) g.SendMessage(message, value);
		}

		internal static bool send(MonoBehaviour b, string message, object value = null)
		{
			MethodInfo m;
			var key = (b.GetType(), message);
			if (!_methods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				_methods[key] = m;
			}
			if (m == null || b.destroyed) return false;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static void awake(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || b.awoken || !b.gameObject.activeInHierarchy) return;
			if (_pendingAwake != null) { _pendingAwake.Add(b); return; }
			b.awoken = true;
			send(b, "Awake");
		}

		internal static void awakeTree(GameObject g)
		{
			foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>()) awake(b);
		}

		// Copies a hierarchy as Unity instantiates a prefab: a new instance of every component, its
		// public fields copied, references inside the copied hierarchy pointing at the copies.
		internal static GameObject cloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			bool top = parent == null;
			var copy = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = copy;
			map[src.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.attach(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.children) cloneTree(t.gameObject, copy.transform, map);
			if (top)
			{
				foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				{
					for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					{
						// Only public fields are copied, and other class values are shared with
						// the original; Unity also copies fields marked SerializeField and gives
						// serializable classes their own copy.
						foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
						{
							f.SetValue(pair.Value, copyValue(f.GetValue(pair.Key), map));
						}
					}
				}
			}
			return copy;
		}

		static object copyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o is not null) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(copyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is System.Collections.IList l && v.GetType().IsGenericType)
			{
				var n = (System.Collections.IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(copyValue(e, map));
				return n;
			}
			return v;
		}

		internal static void destroyLater(Object o)
		{
			if (!(o is null) && !o.destroyed) _toDestroy.Add(o);
		}

		static void flushDestroy()
		{
			while (_toDestroy.Count > 0)
			{
				Object o = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject g) destroyObject(g);
				else destroyComponent((Component)o);
			}
		}

		static void destroyObject(GameObject g)
		{
			foreach (Transform t in g.transform.children.ToList()) destroyObject(t.gameObject);
			foreach (Component c in g.components.ToList()) destroyComponent(c);
			g.destroyed = true;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			objects.Remove(g);
		}

		static void destroyComponent(Component c)
		{
			if (c is MonoBehaviour b && b.awoken) send(b, "OnDestroy");
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}
	}
}
