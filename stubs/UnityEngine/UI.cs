// Stand-in for UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI: events with the
// inspector's persistent calls, and the UI components the scripts read and write.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		internal List<UnityAction> listeners = new List<UnityAction>();
		internal List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();

		/// <summary>Removes the listeners added in code; the inspector's calls stay, as in Unity.</summary>
		public void RemoveAllListeners() { listeners.Clear(); }

		/// <summary>Host: a call wired in the inspector (a component's public method, or a GameObject's SetActive).</summary>
		public void AddPersistentListener(Object target, string method, object argument = null) { persistent.Add((target, method, argument)); }

		internal UnityEventBase Copy(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			copy.listeners = new List<UnityAction>();
			copy.persistent = persistent.Select(p => (p.target != null && map.TryGetValue(p.target, out Object t) ? t : p.target, p.method, p.argument)).ToList();
			return copy;
		}

		protected void Fire()
		{
			foreach (var call in persistent.ToList())
			{
				if (call.target == null) continue;
				MethodInfo m = call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public, null,
					call.argument == null ? Type.EmptyTypes : new[] { call.argument.GetType() }, null);
				Engine.Guard(() => m.Invoke(call.target, call.argument == null ? null : new[] { call.argument }));
			}
			foreach (UnityAction action in listeners.ToList()) Engine.Guard(() => action());
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { Fire(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
	}

	public class EventSystem : UIBehaviour
	{
		internal override string Describe() { return enabled ? null : "[input off]"; }
	}

	public class PointerEventData { }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		float fromAlpha = 1, toAlpha = 1, fadeStart, fadeDuration;

		/// <summary>Host: the alpha the last CrossFadeAlpha has reached by now.</summary>
		public float alpha
		{
			get { return fadeDuration <= 0 ? toAlpha : Mathf.Lerp(fromAlpha, toAlpha, (Time.time - fadeStart) / fadeDuration); }
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			// ignoreTimeScale is not read, and the fade only changes the alpha property, while
			// Unity fades the alpha of the graphic's CanvasRenderer.
			fromAlpha = this.alpha;
			toAlpha = alpha;
			fadeStart = Time.time;
			fadeDuration = duration;
		}

		protected string AlphaText() { return alpha == 1 ? "" : string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", alpha); }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		internal override string Describe() { return "[image " + (sprite != null ? sprite.name : "none") + AlphaText() + "]"; }
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public float lineSpacing = 1;
		internal override string Describe() { return "\"" + text.Replace("\n", "\\n") + "\""; }
	}

	public class Selectable : UIBehaviour { }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		internal override string Describe() { return "[button]"; }
	}

	public class Toggle : Selectable
	{
		public bool isOn;
		internal override string Describe() { return isOn ? "[x]" : "[ ]"; }
	}

	public class Slider : Selectable
	{
		public float value;
		internal override string Describe() { return string.Format(CultureInfo.InvariantCulture, "[slider {0:0.00}]", value); }
	}

	public class InputField : Selectable
	{
		public string text = "";
		internal override string Describe() { return "[input \"" + text + "\"]"; }
	}

	public class Scrollbar : Selectable { }

	public class ScrollRect : UIBehaviour
	{
		public Scrollbar verticalScrollbar;
		public Scrollbar horizontalScrollbar;
		public Vector2 velocity;
		bool dragging;

		/// <summary>A drag moves the content; on release it keeps a flick's speed that decelerates.</summary>
		public virtual void OnBeginDrag(PointerEventData eventData) { dragging = true; }
		/// <summary>
		/// The flick speed is a fixed 600 on each axis that has a scrollbar, whatever the drag was,
		/// whereas Unity derives the velocity from how the content moved.
		/// </summary>
		public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; velocity = new Vector2(horizontalScrollbar != null ? 600 : 0, verticalScrollbar != null ? 600 : 0); }

		internal override void EngineTick()
		{
			if (dragging) return;
			// The fixed rate 0.135 is Unity's default decelerationRate, but here only the velocity
			// decays and no content is moved, whereas Unity also scrolls the content by it.
			float keep = Mathf.Pow(0.135f, Time.deltaTime);
			velocity = new Vector2(velocity.x * keep, velocity.y * keep);
		}

		internal override string Describe() { return "[scroll velocity " + velocity + "]"; }
	}
}
