// Stand-in for UnityEngine (engine loop): the frame loop, messages by reflection, coroutines, Invoke, deferred destroys; EngineHost is the host's (Player's, tests') API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal enum Msg { Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnApplicationFocus, OnApplicationPause, OnApplicationQuit, OnTriggerEnter2D, OnCollisionEnter2D, OnDestroy }

	internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Async, Child }

	internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; public bool cancelled; }

	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new();
		internal static readonly List<MonoBehaviour> behaviours = new();
		internal static readonly List<Collider2D> colliders = new();
		internal static readonly List<Rigidbody2D> bodies = new();
		internal static readonly List<ParticleSystem> particles = new();
		internal static readonly List<Coroutine> coroutines = new();
		internal static readonly List<InvokeEntry> invokes = new();
		internal static readonly List<Object> destroyQueue = new();
		internal static string guiPress;
		static int updatePasses, endPasses, fixedPasses;
		static readonly string[] messageNames = Enum.GetNames(typeof(Msg));
		static readonly Dictionary<Type, MethodInfo[]> messageCache = new();
		static readonly Dictionary<(Type, string), MethodInfo> invokeCache = new();

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			else if (c is Collider2D col) colliders.Add(col);
			else if (c is Rigidbody2D rb) bodies.Add(rb);
		}

		internal static void Frame()
		{
			Input.BeginFrame();
			Time.Advance();
			SceneManager.Progress();
			foreach (MonoBehaviour b in behaviours.ToArray()) EnsureStarted(b);
			while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.scaledTime + 1e-9)
			{
				Time.fixedTimeValue += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try { Pass(Msg.FixedUpdate); Resume(Wait.Fixed, ++fixedPasses); Physics2DWorld.Step(Time.fixedDeltaTime); }
				finally { Time.inFixedStep = false; }
			}
			Pass(Msg.Update);
			Resume(Wait.Frame, ++updatePasses);
			RunInvokes();
			ParticleSystem.Tick();
			Pass(Msg.LateUpdate);
			EngineHost.GuiLabels.Clear();
			Pass(Msg.OnGUI);
			guiPress = null;
			Resume(Wait.EndOfFrame, ++endPasses);
			ProcessDestroys();
			SceneManager.ActivatePending();
		}

		static void EnsureStarted(MonoBehaviour b)
		{
			if (b.started || !b.isLive) return;
			b.started = true;
			Send(b, Msg.Start);
		}

		/// <summary>A per-frame message to every enabled behaviour on an active object, started first if needed.</summary>
		static void Pass(Msg m)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				EnsureStarted(b);
				MethodInfo mi = b.Messages[(int)m];
				if (mi != null && b.isLive) Call(b, mi, null);
			}
		}

		// ---- Messages ----

		internal static MethodInfo[] MessagesOf(Type t)
		{
			if (!messageCache.TryGetValue(t, out MethodInfo[] a))
				messageCache[t] = a = messageNames.Select(n => FindMethod(t, n, 1)).ToArray();
			return a;
		}

		/// <summary>The first method of that name from the most derived type upward, private or public.</summary>
		static MethodInfo FindMethod(Type t, string name, int maxParams)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParams) return m;
			return null;
		}

		internal static void Send(MonoBehaviour b, Msg m, object arg = null)
		{
			MethodInfo mi = b.Messages[(int)m];
			if (mi != null) Call(b, mi, arg);
		}

		static void Call(MonoBehaviour b, MethodInfo mi, object arg)
		{
			try
			{
				object[] args = arg == null || mi.GetParameters().Length == 0 ? null : new[] { arg };
				if (mi.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (Exception e) { Report(e); }
		}

		/// <summary>As in Unity, an exception in game code is logged as an error and the frame goes on.</summary>
		internal static void Report(Exception e)
		{
			EngineHost.LastException = e;
			string at = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
			Debug.Write(LogType.Error, e.GetType().Name + ": " + e.Message + (at != null ? " (" + at + ")" : ""), e.StackTrace ?? "");
		}

		/// <summary>To every behaviour of an object, disabled ones too, as Unity sends physics messages.</summary>
		internal static void SendToObject(GameObject go, Msg m, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Send(b, m, arg);
		}

		internal static void Broadcast(Msg m, object arg = null)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && b.isLive) Send(b, m, arg);
		}

		// ---- Activation and lookup ----

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in Components(go, false))
				if (!c.destroyed && c.gameObject.activeInHierarchy == active)
				{
					if (active) c.OnActivate(); else c.OnDeactivate();
				}
		}

		/// <summary>Components of an object and its children: all of them, or only those below active-self children.</summary>
		static List<Component> Components(GameObject go, bool all)
		{
			var list = new List<Component>(go.components);
			foreach (Transform child in go.transform.children)
				if (all || child.gameObject.activeSelf) list.AddRange(Components(child.gameObject, all));
			return list;
		}

		/// <summary>Depth first, in hierarchy order; activeOnly skips inactive subtrees.</summary>
		internal static IEnumerable<GameObject> AllObjects(bool activeOnly) => roots.ToArray().SelectMany(r => Tree(r, activeOnly));

		static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly) =>
			go.destroyed || (activeOnly && !go.activeSelf) ? Enumerable.Empty<GameObject>()
			: go.transform.children.ToArray().SelectMany(c => Tree(c.gameObject, activeOnly)).Prepend(go);

		internal static IEnumerable<Object> ActiveComponents(Type type) =>
			AllObjects(true).SelectMany(go => go.components.Where(type.IsInstanceOfType));

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			if (b.destroyed || !b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = b, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		/// <summary>Runs a coroutine up to its next yield and records what it waits for.</summary>
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e) { Report(e); for (; co != null; co = co.waiter) Stop(co); return; }
				if (!more) { Finish(co); return; }
				Coroutine sub = null;
				switch (co.routine.Current)
				{
					case null: Set(co, Wait.Frame, updatePasses); return;
					case WaitForSeconds w: co.until = Time.Now + w.seconds; Set(co, Wait.Seconds, updatePasses); return;
					case WaitForEndOfFrame _: Set(co, Wait.EndOfFrame, endPasses); return;
					case WaitForFixedUpdate _: Set(co, Wait.Fixed, fixedPasses); return;
					case AsyncOperation op:
						if (op.isDone) continue;
						co.operation = op; Set(co, Wait.Async, updatePasses); return;
					case Coroutine c: sub = c; break;
					case IEnumerator nested: sub = StartCoroutine(co.owner, nested); break;
					default: Set(co, Wait.Frame, updatePasses); return;
				}
				if (sub == null || sub.done) continue;
				sub.waiter = co;
				co.wait = Wait.Child;
				return;
			}
		}

		static void Set(Coroutine co, Wait wait, int pass) { co.wait = wait; co.pass = pass; }

		static void Finish(Coroutine co)
		{
			Stop(co);
			Coroutine w = co.waiter;
			co.waiter = null;
			if (w != null && !w.done) Step(w);
		}

		internal static void Stop(Coroutine co) { co.done = true; coroutines.Remove(co); }

		internal static void StopCoroutines(MonoBehaviour b) { coroutines.RemoveAll(co => ReferenceEquals(co.owner, b) && (co.done = true)); }

		/// <summary>Resumes the coroutines waiting for this point of the frame; ones that yielded during this pass wait for the next.</summary>
		static void Resume(Wait point, int pass)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.pass >= pass || co.wait == Wait.Child) continue;
				if (point == Wait.Frame
					? co.wait == Wait.Frame || (co.wait == Wait.Seconds && Time.Now + 1e-9 >= co.until) || (co.wait == Wait.Async && co.operation.isDone)
					: co.wait == point) Step(co);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = b, method = method, due = Time.Now + Math.Max(0f, time), rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour b, string method)
		{
			invokes.RemoveAll(e => ReferenceEquals(e.owner, b) && (method == null || e.method == method) && (e.cancelled = true));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled || e.owner.destroyed || Time.Now + 1e-9 < e.due) continue;
				e.due += e.rate;
				Type t = e.owner.GetType();
				if (!invokeCache.TryGetValue((t, e.method), out MethodInfo mi)) invokeCache[(t, e.method)] = mi = FindMethod(t, e.method, 0);
				if (mi == null) Debug.LogError("Trying to Invoke method: " + t.Name + "." + e.method + " couldn't be called.");
				else Call(e.owner, mi, null);
			}
		}

		// ---- Destroy ----

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] ready = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in ready) DestroyNow(o);
			}
			Compact();
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				List<Component> list = Components(go, true);
				foreach (Component c in list) if (!c.destroyed) c.OnDestroyed();
				foreach (Component c in list) c.destroyed = c.gameObject.destroyed = true;
				go.transform.Detach();
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				c.OnDestroyed();
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static void Compact()
		{
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(r => r.destroyed);
			particles.RemoveAll(p => p.destroyed);
		}

		internal static void Clear()
		{
			foreach (GameObject go in AllObjects(false).ToList())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			roots.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); particles.Clear();
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
			foreach (InvokeEntry e in invokes) e.cancelled = true;
			invokes.Clear();
			destroyQueue.Clear();
			guiPress = null;
			updatePasses = endPasses = fixedPasses = 0;
		}
	}

	/// <summary>What the host (the Player, tests) drives the engine with.</summary>
	public static class EngineHost
	{
		/// <summary>Raised by Reset so plugin stand-ins clear their static state.</summary>
		public static event Action OnReset;
		/// <summary>The engine's start date: env START_DATE (invariant), else 2026-01-01 00:00.</summary>
		public static DateTime StartDate { get; set; } = DefaultStartDate();
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>The labels drawn by GUILayout in the last OnGUI pass.</summary>
		public static List<string> GuiLabels { get; } = new();
		/// <summary>The latest exception from game code that the engine caught and logged.</summary>
		public static Exception LastException { get; set; }
		public static bool QuitRequested { get; internal set; }

		static DateTime DefaultStartDate()
		{
			string s = Environment.GetEnvironmentVariable("START_DATE");
			return !string.IsNullOrEmpty(s) && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : new DateTime(2026, 1, 1);
		}

		/// <summary>Destroys every object at once (without messages); resets time, input, Random (seed 0), scene loads, logs' listeners and GUI state.</summary>
		public static void Reset()
		{
			Engine.Clear();
			Physics2DWorld.Clear();
			SceneManager.Clear();
			Input.Reset();
			Time.Reset();
			Random.InitState(0);
			Resources.Clear();
			Application.Reset();
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			GuiLabels.Clear();
			QuitRequested = false;
			LastException = null;
			SystemLanguage = SystemLanguage.English;
			OnReset?.Invoke();
		}

		public static void Frame() { Engine.Frame(); }

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-4); i > 0; i--) Engine.Frame();
		}

		/// <summary>Finger events in pixels from the bottom left; each is applied at the start of a frame of its own.</summary>
		public static void Press(float x, float y) { Input.events.Enqueue((Input.Down, x, y)); }
		public static void Move(float x, float y) { Input.events.Enqueue((Input.Moved, x, y)); }
		public static void Release(float x, float y) { Input.events.Enqueue((Input.Up, x, y)); }
		public static void Key(KeyCode key) { Input.pendingKeys.Add(key); }
		public static void PressGui(string label) { Engine.guiPress = label; }

		/// <summary>
		/// Invokes onClick of the index-th tappable Button at or below the active objects whose path ends with `path`
		/// (whole names). Tappable: active, enabled, interactable, under no enabled CanvasGroup that blocks no raycasts or is not interactable.
		/// </summary>
		public static bool Tap(string path, int index = 0)
		{
			var found = new List<UI.Button>();
			foreach (GameObject go in Engine.AllObjects(true).Where(go => Matches(go, path)).ToList())
				foreach (UI.Button b in go.GetComponentsInChildren<UI.Button>())
					if (!found.Contains(b) && Tappable(b)) found.Add(b);
			if (index < 0 || index >= found.Count) return false;
			try { found[index].onClick.Invoke(); }
			catch (Exception e) { Engine.Report(e); }
			return true;
		}

		static bool Tappable(UI.Button b)
		{
			if (!b.isLive || !b.interactable) return false;
			for (Transform t = b.transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
					if (g.enabled && (!g.blocksRaycasts || !g.interactable)) return false;
			return true;
		}

		static bool Matches(GameObject go, string path)
		{
			string p = Path(go);
			return p == path || p.EndsWith("/" + path, StringComparison.Ordinal);
		}

		/// <summary>The first object (active ones first) whose hierarchy path ends with `path`.</summary>
		public static GameObject FindByPath(string path) =>
			Engine.AllObjects(true).FirstOrDefault(go => Matches(go, path)) ?? Engine.AllObjects(false).FirstOrDefault(go => Matches(go, path));

		/// <summary>OnApplicationPause(!focus) then OnApplicationFocus(focus) to every active behaviour.</summary>
		public static void SetFocus(bool focus)
		{
			Engine.Broadcast(Msg.OnApplicationPause, !focus);
			Engine.Broadcast(Msg.OnApplicationFocus, focus);
		}

		public static string Path(GameObject go)
		{
			Transform p = go.transform.parent;
			return p == null ? go.name : Path(p.gameObject) + "/" + go.name;
		}
	}
}
