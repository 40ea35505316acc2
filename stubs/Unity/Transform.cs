// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world position/scale/rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
	[SerializeField] private Vector3 m_LocalPosition;
	[SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
	[SerializeField] private Vector3 m_LocalScale = Vector3.one;
	internal Transform m_Parent;
	internal readonly List<Transform> m_Children = new List<Transform>();

	public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
	public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
	public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

	// World values come from the parent chain: position = parent.position + parent.lossyScale * local.
	public Vector3 position
	{
		// The parent's rotation is not applied in this stub, so under a rotated parent the world
		// position differs from Unity, which also rotates the scaled local position.
		get => m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
		set => m_LocalPosition = m_Parent == null ? value : Div(value - m_Parent.position, m_Parent.lossyScale);
	}
	public Quaternion rotation
	{
		get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
		set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
	}
	public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

	public Transform parent { get => m_Parent; set => SetParent(value); }
	public Transform root => m_Parent == null ? this : m_Parent.root;
	public int childCount => m_Children.Count;
	public Transform GetChild(int index) => m_Children[index];

	public void SetParent(Transform p) => SetParent(p, true);
	public void SetParent(Transform p, bool worldPositionStays)
	{
		if (ReferenceEquals(p, m_Parent))
			return;
		bool was = gameObject.activeInHierarchy;
		Vector3 pos = position, scale = lossyScale;
		Quaternion rot = rotation;
		Engine.Link(this, p);
		if (worldPositionStays)
		{
			position = pos;
			rotation = rot;
			m_LocalScale = p == null ? scale : Div(scale, p.lossyScale);
		}
		Engine.Changed(gameObject, was);
	}

	// Path of child names; inactive children are found too.
	public Transform Find(string n)
	{
		Transform t = this;
		foreach (string s in n.Split('/', System.StringSplitOptions.RemoveEmptyEntries))
		{
			t = t.m_Children.Find(c => c.name == s);
			if (t == null)
				return null;
		}
		return t;
	}

	public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

	private static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
}

// anchoredPosition is the local x,y; sizeDelta is the rect size (anchors are not modelled).
public sealed class RectTransform : Transform
{
	[SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);

	public Vector2 anchoredPosition
	{
		get => localPosition;
		set => localPosition = new Vector3(value.x, value.y, localPosition.z);
	}
	public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
}
