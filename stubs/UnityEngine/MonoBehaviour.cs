// Stand-in for UnityEngine (scripts): MonoBehaviour with coroutines and Invoke, the yield instructions, Coroutine, AsyncOperation.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		MethodInfo[] messages;
		internal MethodInfo[] Messages => messages ??= Engine.MessagesOf(GetType());

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (repeatRate <= 0.00001f) throw new System.ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

		internal override void OnActivate()
		{
			if (!awoken) { awoken = true; Engine.Send(this, Msg.Awake); }
			if (isLive) Engine.Send(this, Msg.OnEnable);
		}

		internal override void OnDeactivate()
		{
			if (awoken && enabled) Engine.Send(this, Msg.OnDisable);
			Engine.StopCoroutines(this);
			CancelInvoke();
		}

		internal override void OnDestroyed()
		{
			if (awoken && isLive) Engine.Send(this, Msg.OnDisable);
			if (awoken) Engine.Send(this, Msg.OnDestroy);
			Engine.StopCoroutines(this);
			CancelInvoke();
		}

		internal override void OnEnabledChanged()
		{
			if (awoken && gameObject.activeInHierarchy) Engine.Send(this, enabled ? Msg.OnEnable : Msg.OnDisable);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Wait wait;
		internal double until;
		internal int pass;
		internal AsyncOperation operation;
		internal Coroutine waiter;
		internal bool done;
	}

	/// <summary>Yielded by a coroutine to wait until isDone; subclasses may override isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal float progressValue;
		internal bool doneValue;
		public float progress => progressValue;
		public virtual bool isDone => doneValue;
		public bool allowSceneActivation { get; set; } = true;
	}
}
