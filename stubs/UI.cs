// Stand-in for the engine's UI, events and input-event modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): texts, images, buttons, input fields, a horizontal scroll and drag events.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction _call) => listeners.Add(_call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
		internal UnityEvent Copy() => new UnityEvent { listeners = new List<UnityAction>(listeners) };
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { public Vector2 delta; }
	public interface IDragHandler { void OnDrag(PointerEventData _eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData _eventData); }
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color32 color = new Color32(255, 255, 255, 255); }

	public class Text : Graphic { public string text = ""; }

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class InputField : MonoBehaviour { public string text = ""; }

	/// <summary>Moves its content sideways while dragged.</summary>
	public class ScrollRect : MonoBehaviour, EventSystems.IDragHandler
	{
		public RectTransform content;
		/// <summary>
		/// This stub shifts the content only along x by the raw drag delta, while Unity's
		/// ScrollRect maps the pointer into content space and honours its horizontal, vertical and
		/// movement-type settings.
		/// </summary>
		public void OnDrag(EventSystems.PointerEventData _eventData) =>
			content.localPosition = content.localPosition + new Vector3(_eventData.delta.x, 0f, 0f);
	}
}
