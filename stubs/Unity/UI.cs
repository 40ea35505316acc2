// Stand-in for the Unity engine: the UnityEngine.UI components (their fields only; no layout or drawing).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public abstract class Graphic : UIBehaviour
{
	public Color color = Color.white;

	public RectTransform rectTransform => transform as RectTransform;
}

public class Text : Graphic
{
	public string text = "";
}

public class Image : Graphic
{
	public Sprite sprite;

	public void SetNativeSize()
	{
		if (sprite != null && rectTransform != null)
			rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
	}
}

public class RawImage : Graphic
{
	public Texture texture;

	public void SetNativeSize()
	{
		if (texture != null && rectTransform != null)
			rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
	}
}

[RequireComponent(typeof(RectTransform))]
public class Selectable : UIBehaviour
{
	public bool interactable = true;
}

public class Button : Selectable, IPointerClickHandler
{
	[Serializable]
	public class ButtonClickedEvent : UnityEvent { }

	public ButtonClickedEvent onClick = new ButtonClickedEvent();

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if (IsActive() && interactable)
			onClick.Invoke();
	}
}

[RequireComponent(typeof(RectTransform))]
public class ScrollRect : UIBehaviour
{
	public RectTransform content, viewport;
	public bool vertical = true;
}

[RequireComponent(typeof(RectTransform))]
public abstract class LayoutGroup : UIBehaviour { }

public class GridLayoutGroup : LayoutGroup
{
	public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

	public Vector2 cellSize = new Vector2(100, 100);
	public Vector2 spacing;
	public Constraint constraint;
	public int constraintCount = 2;
}

[RequireComponent(typeof(RectTransform))]
public class CanvasScaler : UIBehaviour
{
	public Vector2 referenceResolution = new Vector2(800, 600);
}
