// Stand-in for the Unity engine: orthographic Camera, Canvas, Physics.Raycast on box colliders, renderers/materials, Animator, Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// Orthographic only, looking along +z from transform.position; rect is the viewport (0..1).
public sealed class Camera : Behaviour
{
	public bool orthographic = true;
	public float orthographicSize = 5f;
	public Rect rect = new Rect(0, 0, 1, 1);
	public float depth;

	private Rect Pixels => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
	public float aspect => Pixels.width / Pixels.height;

	/// <summary>
	/// The camera's rotation and scale are ignored and the view always faces +z, unlike Unity,
	/// which maps points through the camera's full transform and projection.
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 p)
	{
		Rect px = Pixels;
		Vector3 c = transform.position;
		float h = orthographicSize, w = h * px.width / px.height;
		return new Vector3(c.x + ((p.x - px.x) / px.width * 2 - 1) * w, c.y + ((p.y - px.y) / px.height * 2 - 1) * h, c.z + p.z);
	}

	public Vector3 WorldToScreenPoint(Vector3 p)
	{
		Rect px = Pixels;
		Vector3 c = transform.position;
		float h = orthographicSize, w = h * px.width / px.height;
		return new Vector3(px.x + ((p.x - c.x) / w + 1) / 2 * px.width, px.y + ((p.y - c.y) / h + 1) / 2 * px.height, p.z - c.z);
	}

	/// <summary>
	/// The ray starts at the camera's own position and points along world +z whatever the rotation,
	/// unlike Unity, where an orthographic ray starts on the near clip plane along the camera's
	/// forward.
	/// </summary>
	public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
}

[RequireComponent(typeof(RectTransform))]
public sealed class Canvas : Behaviour
{
	public Camera worldCamera;
}

public struct Ray
{
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public struct RaycastHit
{
	public Vector3 point;
	public float distance;
	public Collider collider;
	public Transform transform => collider != null ? collider.transform : null;
}

public abstract class Collider : Component
{
	public bool enabled = true;
	internal abstract Vector3 Center { get; }
	internal abstract Vector3 Size { get; }
}

public class BoxCollider : Collider
{
	public Vector3 center;
	public Vector3 size = Vector3.one;
	internal override Vector3 Center => center;
	internal override Vector3 Size => size;
}

// Taken as the unit quad (1 x 1 x 0) around its origin.
public class MeshCollider : Collider
{
	internal override Vector3 Center => Vector3.zero;
	internal override Vector3 Size => new Vector3(1, 1, 0);
}

public static class Physics
{
	// Nearest hit on the axis-aligned world box of an enabled collider on an active object.
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
	{
		hitInfo = default;
		float best = maxDistance;
		bool hit = false;
		var all = new List<Component>();
		foreach (GameObject r in Engine.s_Roots)
			Engine.Collect(r, typeof(Collider), false, all);
		foreach (Collider c in all)
		{
			Vector3 s = c.transform.lossyScale;
			Vector3 center = c.transform.position + Vector3.Scale(s, c.Center), half = Vector3.Scale(s, c.Size) * 0.5f;
			float tmin = 0, tmax = best;
			for (int i = 0; i < 3 && tmin <= tmax && c.enabled; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = center[i] - Math.Abs(half[i]), hi = center[i] + Math.Abs(half[i]);
				if (Math.Abs(d) < 1e-9f)
					tmax = o >= lo && o <= hi ? tmax : -1;
				else
				{
					tmin = Math.Max(tmin, Math.Min((lo - o) / d, (hi - o) / d));
					tmax = Math.Min(tmax, Math.Max((lo - o) / d, (hi - o) / d));
				}
			}
			if (c.enabled && tmin <= tmax && (!hit || tmin < best))
			{
				hit = true;
				best = tmin;
				hitInfo = new RaycastHit { point = ray.GetPoint(tmin), distance = tmin, collider = c };
			}
		}
		return hit;
	}
}

public sealed class Material : Object
{
	private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

	// Nothing draws, so shader values are not kept.
	public void SetFloat(string name, float value) { }
	public void SetTexture(string name, Texture value) => m_Textures[name] = value;
	public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out Texture v) ? v : null;
}

// Each renderer has its own material (not copied by Instantiate).
public class Renderer : Component
{
	private Material m_Material;
	public bool enabled = true;
	/// <summary>
	/// On first read this makes a new empty Material, unlike Unity, which copies the shared
	/// material, so textures set elsewhere are not carried over.
	/// </summary>
	public Material material { get => m_Material ??= new Material { name = name + " (Instance)" }; set => m_Material = value; }
}

public class MeshRenderer : Renderer { }

// Records parameters only.
public sealed class Animator : Behaviour
{
	/// <summary>
	/// The value is not kept, unlike Unity, where it drives the controller's transitions.
	/// </summary>
	public void SetBool(string name, bool value) { }
}

public sealed class AnimationClip : Object
{
	public float length;
}

// Its clips are declared by name (clipNames), all clipLength seconds long; Play only says what it plays.
public sealed class Animation : Behaviour
{
	public string[] clipNames = new string[0];
	public float clipLength = 1f;
	private string m_Playing;

	public AnimationClip GetClip(string name) => Array.IndexOf(clipNames, name) >= 0 ? new AnimationClip { name = name, length = clipLength } : null;

	public bool Play(string animation)
	{
		if (GetClip(animation) == null)
		{
			Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return false;
		}
		Debug.Log("[anim] Play " + animation);
		m_Playing = animation;
		return true;
	}

	/// <summary>
	/// Switches at once with no blend; fadeLength is ignored, unlike Unity, which cross-fades over
	/// that many seconds.
	/// </summary>
	public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
}
