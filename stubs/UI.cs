// A plain stand-in for the Unity engine's UI and event types: values kept and read back, clicks delivered by the host.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public bool resizeTextForBestFit;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public void SetNativeSize()
		{
			RectTransform rect = transform as RectTransform;
			// Uses the sprite's world-unit size as the rect size, unlike Unity, which sizes it
			// from the sprite's pixels.
			if (sprite != null && rect != null) rect.sizeDelta = sprite.size;
		}
	}

	public class RawImage : Graphic { }

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class CanvasScaler : Behaviour
	{
		public float scaleFactor = 1;
	}
}
