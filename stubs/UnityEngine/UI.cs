// Stand-in for the Unity engine (GUI, UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	// Immediate-mode GUI: GUI.drawnLabels records the text of each Label drawn in the current frame's OnGUI pass.
	public static class GUI
	{
		public static readonly List<string> drawnLabels = new List<string>();
		public static void Label(Rect position, string text) => drawnLabels.Add(text);
	}

	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
	}

	static class UIView
	{
		// Components that live on a RectTransform.
		internal static bool NeedsRect(Type t) => typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t)
			|| typeof(CanvasGroup).IsAssignableFrom(t) || typeof(Canvas).IsAssignableFrom(t);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		/// <summary>
		/// With no AddListener in this stub, calls stays empty and Invoke reaches nothing. Unity's
		/// UnityEvent calls the listeners added to it.
		/// </summary>
		public void Invoke(T0 arg) { foreach (var c in calls.ToArray()) c(arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { }
	public interface IDragHandler : IEventSystemHandler { }
	public interface IEndDragHandler : IEventSystemHandler { }

	public class UIBehaviour : MonoBehaviour
	{
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { currentInputModule = eventSystem; }
		internal EventSystem currentInputModule;
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 delta { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		internal override void OnActivate() => current = this;
		internal override void OnDeactivate() { if (current == this) current = null; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		string value = "";
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public string text
		{
			get => value;
			set { var v = value ?? ""; if (v == this.value) return; this.value = v; onValueChanged.Invoke(v); }
		}
	}

}
