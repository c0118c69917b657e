// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and TextMesh Pro (TMPro): plain components holding their values.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { if (calls != null) calls(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		// Listeners are added at run time, so a copy made by Instantiate starts with none (the backing field is not serialized).
		public UnityEvent onClick { get; } = new UnityEvent();
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject { }

	public class TextMeshProUGUI : UnityEngine.UI.Graphic
	{
		public string text = string.Empty;
		public TMP_FontAsset font;
		public float fontSize = 36;
		public float fontSizeMax = 72;
		public bool enableAutoSizing;

		public void SetText(string text) { this.text = text; }
	}
}
