// Stand-in for the Unity engine: not Unity's code. Behaviours, their delayed calls and coroutines, and the
// attributes the scripts carry. The host (Host.cs) sends the messages.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Time.time + time, repeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			Host.timers.RemoveAll(t => ReferenceEquals(t.owner, this));
		}

		public void CancelInvoke(string methodName)
		{
			Host.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method == methodName);
		}

		/// <summary>
		/// Unlike Unity, a coroutine here pauses while its behaviour is disabled or its object
		/// inactive, and resumes once live again; Unity keeps it running when disabled and stops it
		/// when the object is deactivated.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(coroutine);
			Host.Advance(coroutine);
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Host.coroutines.RemoveAll(c => c.routine == routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>AddComponent adds the required component first when the object has none.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}
}
