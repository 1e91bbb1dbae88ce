// Part of the engine stand-in (Unity is not on these machines): the runtime behind the object
// model. It keeps the scene's objects, sends Unity's messages by reflection, runs frames,
// coroutines and Invoke, destroys at the end of the frame and loads scenes. Internal: scripts
// reach it through the Unity API, the host through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Component> deferred = new List<Component>();
		internal static int assetDepth, deferDepth, frame;
		internal static string pendingLevel;
		internal static bool pendingAdditive;
		internal static float fixedAccumulator;
		/// <summary>Run once a fixed step, after FixedUpdate (physics hooks in here).</summary>
		internal static event Action<float> fixedStep;
		/// <summary>The immediate-mode GUI pass, run after LateUpdate.</summary>
		internal static Action guiPass;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time;
			internal Invocation(MonoBehaviour owner, string method, float time)
			{
				this.owner = owner;
				this.method = method;
				this.time = time;
			}
		}

		// ---- components and their life cycle ----

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour && !go.isAsset)
				behaviours.Add((MonoBehaviour)c);
			if (go.isAsset)
				return;
			if (deferDepth > 0)
				deferred.Add(c);
			else
				Refresh(c);
		}

		/// <summary>Brings a component's Awake, OnEnable and OnDisable up to date with its state.</summary>
		internal static void Refresh(Component c)
		{
			GameObject go = c.go;
			if (c.destroyed || go == null || go.isAsset || deferred.Contains(c))
				return;
			bool activeNow = go.activeInHierarchy;
			if (activeNow && !c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
				if (c.destroyed)
					return;
			}
			Behaviour b = c as Behaviour;
			if (b == null)
				return;
			bool shouldLive = b.enabled && go.activeInHierarchy && c.awoken;
			if (shouldLive && !b.live)
			{
				b.live = true;
				Call(c, "OnEnable");
			}
			else if (!shouldLive && b.live)
			{
				b.live = false;
				Call(c, "OnDisable");
			}
			if (!go.activeInHierarchy && b is MonoBehaviour)
				((MonoBehaviour)b).StopAllCoroutines();
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
				foreach (Component c in t.gameObject.components.ToArray())
					Refresh(c);
		}

		/// <summary>Runs the deferred Awake/OnEnable of what was built while deferral was on.</summary>
		internal static void FlushDeferred()
		{
			if (deferDepth > 0)
				return;
			while (deferred.Count > 0)
			{
				Component c = deferred[0];
				deferred.RemoveAt(0);
				Refresh(c);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToArray())
				{
					foreach (Component c in t.gameObject.components.ToArray())
						DestroyComponent(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
				((Component)obj).go.components.Remove((Component)obj);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.live)
			{
				b.live = false;
				Call(c, "OnDisable");
			}
			if (c.awoken)
				Call(c, "OnDestroy");
			if (c is MonoBehaviour)
			{
				((MonoBehaviour)c).StopAllCoroutines();
				behaviours.Remove((MonoBehaviour)c);
				invokes.RemoveAll(i => i.owner == c);
			}
			deferred.Remove(c);
			c.destroyed = true;
		}

		// ---- messages ----

		static Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
				found = list.ToArray();
				methodCache[key] = found;
			}
			return found;
		}

		internal static bool HasMethod(Component c, string name) { return c is MonoBehaviour && Methods(c.GetType(), name).Length > 0; }

		/// <summary>Calls a message on one script; a method returning IEnumerator starts as a coroutine.</summary>
		internal static bool Call(Component c, string name) { return Call(c, name, null, false); }
		internal static bool Call(Component c, string name, object arg, bool hasArg)
		{
			if (!(c is MonoBehaviour) || Methods(c.GetType(), name).Length == 0)
				return false;
			object result = Invoke((MonoBehaviour)c, name, arg, hasArg);
			// Here every message whose method returns IEnumerator becomes a coroutine, Awake and
			// Update included. Unity runs only some messages, such as Start, as coroutines, and
			// does not do this for Awake or Update.
			if (result is IEnumerator && !c.destroyed)
				((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			return true;
		}

		/// <summary>Invokes a method by name; one with no parameter also takes a message sent with an argument.</summary>
		internal static object Invoke(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			MethodInfo[] candidates = Methods(target.GetType(), name);
			MethodInfo m = null;
			if (hasArg)
				m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			if (m == null)
				m = candidates.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
				m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && !hasArg && x.GetParameters()[0].HasDefaultValue);
			if (m == null)
			{
				if (candidates.Length > 0)
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong argument");
				return null;
			}
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { hasArg ? arg : m.GetParameters()[0].DefaultValue };
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>SendMessage on one object: every script on it with the method gets it.</summary>
		internal static bool Send(GameObject go, string name, object arg)
		{
			bool found = false;
			if (go.destroyed)
				return false;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && HasMethod(c, name))
				{
					found = true;
					Call(c, name, arg, true);
				}
			return found;
		}

		/// <summary>Sends a message with no argument to every live script that has it.</summary>
		internal static void Broadcast(string name, object arg, bool hasArg)
		{
			bool frameMessage = name.EndsWith("Update");
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && !b.destroyed && (b.started || !frameMessage) && HasMethod(b, name))
					Call(b, name, arg, hasArg);
		}

		// ---- frames ----

		internal static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			Input.NextFrame();

			fixedAccumulator += deltaTime;
			// Fixed steps are not capped here. A long frame, say a deltaTime of 1 with a
			// fixedDeltaTime of 0.02, runs about 50 FixedUpdates in that one frame. Unity limits
			// the time caught up in one frame by Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate", null, false);
				if (fixedStep != null)
					fixedStep(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}

			// Start runs after this frame's fixed steps, and Broadcast skips FixedUpdate for a
			// behaviour not yet started. So a new script gets no FixedUpdate in its first frame,
			// whereas in Unity Start comes before the first FixedUpdate.
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && !b.started && !b.destroyed && !DueToDestroy(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			Broadcast("Update", null, false);

			foreach (Invocation i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i))
					continue;
				invokes.Remove(i);
				if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy)
					Call(i.owner, i.method);
			}

			foreach (MonoBehaviour b in behaviours.ToArray())
				foreach (Coroutine c in b.coroutines.ToArray())
					if (c.Ready)
						c.Advance();

			Broadcast("LateUpdate", null, false);
			if (guiPass != null)
				guiPass();
			EndOfFrame();
		}

		/// <summary>Whether a Destroy already due takes this behaviour or its object: as in Unity, what is destroyed before its first frame (say in Awake or OnEnable at a scene load) never starts.</summary>
		static bool DueToDestroy(MonoBehaviour b)
		{
			return toDestroy.Exists(d => d.Value <= Time.time && (d.Key == b || d.Key is GameObject && b.transform.IsChildOf(((GameObject)d.Key).transform)));
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
				if (d.Value <= Time.time)
				{
					toDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				bool additive = pendingAdditive;
				pendingLevel = null;
				LoadNow(name, additive);
			}
		}

		// ---- scenes ----

		internal static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static List<string> sceneOrder = new List<string>();

		/// <summary>
		/// Scene numbers follow the order in which names are first asked for here, not a build list
		/// as Unity's loadedLevel does. So whichever scene is loaded or looked up first gets 0.
		/// </summary>
		internal static int SceneIndex(string name)
		{
			if (!sceneOrder.Contains(name))
				sceneOrder.Add(name);
			return sceneOrder.IndexOf(name);
		}

		internal static void LoadNow(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
						DestroyNow(go);
				toDestroy.RemoveAll(d => d.Key == null);
				Application.loadedLevelName = name;
				Application.loadedLevel = SceneIndex(name);
				Time.timeSinceLevelLoad = 0f;
			}
			Debug.Log("Loaded scene " + name + (additive ? " (additive)" : ""));
			Action builder;
			if (sceneBuilders.TryGetValue(name, out builder))
				Build(builder);
			Broadcast("OnLevelWasLoaded", SceneIndex(name), true);
		}

		/// <summary>Runs a builder with Awake held back until it has set up every object, as a scene loads.</summary>
		internal static void Build(Action builder)
		{
			deferDepth++;
			try
			{
				builder();
			}
			finally
			{
				deferDepth--;
			}
			FlushDeferred();
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			deferDepth++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				deferDepth--;
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			FlushDeferred();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			if (parent != null)
				ct.SetParent(parent, false);
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = cc;
				Attach(copy, cc);
			}
			foreach (Transform child in st.children)
				CloneTree(child.gameObject, ct, map);
			return copy;
		}

		static bool Copied(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsNotSerialized)
				return false;
			if (f.DeclaringType.Assembly == typeof(Engine).Assembly)
				return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Copied(f))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
				return map.ContainsKey(o) ? map[o] : o;
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			// Any other value, such as an instance of a plain serializable class or a dictionary,
			// is shared by reference between the original and the copy. Unity's Instantiate
			// deep-copies serializable class fields and leaves fields it cannot serialize at their
			// initial values.
			return value;
		}

		// ---- look-ups ----

		internal static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, type, includeInactive, found);
		}

		internal static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		internal static Type FindType(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				Type t = types.FirstOrDefault(x => (x.Name == className || x.FullName == className) && typeof(Component).IsAssignableFrom(x));
				if (t != null)
					return t;
			}
			throw new ArgumentException("No component class named " + className);
		}

		/// <summary>Forgets every object and timer: a fresh start for the host.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			invokes.Clear();
			deferred.Clear();
			deferDepth = assetDepth = 0;
			pendingLevel = null;
			fixedAccumulator = 0f;
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0f;
			Application.loadedLevelName = string.Empty;
			Application.loadedLevel = -1;
			Input.Clear();
			Network.Disconnect(); // a new process serves and joins no game
		}
	}
}
