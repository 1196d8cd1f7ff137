// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): only the members that the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		List<Delegate> calls = new List<Delegate>();

		protected void AddCall(Delegate call) { calls.Add(call); }

		// Each listener runs; one that throws is logged and the others still run, as in Unity.
		protected void Call(params object[] args)
		{
			foreach (var call in calls.ToList())
			{
				try { Host.Invoke(call.Method, call.Target, args); }
				catch (Exception e) { Host.LogException(e); }
			}
		}

		// A copied object's listeners on its own hierarchy call the copy's counterparts.
		internal UnityEventBase Copy(Func<object, object> counterpart)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy.calls = calls.Select(d => counterpart(d.Target) == d.Target ? d : Delegate.CreateDelegate(d.GetType(), counterpart(d.Target), d.Method)).ToList();
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void Invoke() { Call(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void Invoke(T0 arg0) { Call(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public class PointerEventData
	{
		public Vector2 position;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : MonoBehaviour { public string text = ""; }
	public class Image : MonoBehaviour { public Color color = Color.white; }
	public class RawImage : MonoBehaviour { public Texture texture; }

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : MonoBehaviour
	{
		float m_Value;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value
		{
			get { return m_Value; }
			// The value is stored without any range. Unity's Slider clamps it between minValue and
			// maxValue.
			set
			{
				if (m_Value == value)
					return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : MonoBehaviour, IEventSystemHandler, IDragHandler
	{
		/// <summary>
		/// These handlers do nothing here, while Unity's ScrollRect moves its content as the drag
		/// goes on.
		/// </summary>
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
