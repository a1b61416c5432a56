// A plain stand-in for the Unity engine: what the scripts call, a scene, frames, box physics, level loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
	public static Vector2 up => new(0f, 1f);
	public static Vector2 right => new(1f, 0f);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
	public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
	public static Vector2 operator *(float d, Vector2 a) => a * d;
	public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public record struct Vector3(float x, float y, float z = 0f)
{
	public static Vector3 zero => new();
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static float Distance(Vector3 a, Vector3 b)
	{
		Vector3 d = a - b;
		return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}
	/// <summary>
	/// Moves at the speed that would close the whole gap in smoothTime, with no easing, unlike
	/// Unity's spring-damped SmoothDamp.
	/// </summary>
	public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) => current + (velocity = (target - current) * (1f / smoothTime)) * Time.deltaTime;
}

public static class Mathf
{
	public static float Sign(float f) => f >= 0f ? 1f : -1f;
	public static float Abs(float f) => Math.Abs(f);
}

/// <summary>
/// Fixed at 0.02 seconds for every frame, whereas Unity reports the real frame time.
/// </summary>
public static class Time { public const float deltaTime = 0.02f; }

public enum KeyCode { UpArrow, LeftArrow, RightArrow, Space, R, Escape }

public static class Input
{
	internal static KeyCode[] s_held = [], s_down = [];
	public static bool GetKey(KeyCode key) => s_held.Contains(key);
	public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
}

public class Object
{
	public static implicit operator bool(Object o) => o is not null;
	public static T[] FindObjectsOfType<T>() => GameObject.s_scene.SelectMany(g => g.m_components).OfType<T>().ToArray();
}

public class GameObject : Object
{
	internal static List<GameObject> s_scene = new();
	internal List<Component> m_components = new();
	public Transform transform;
	public int layer;

	public GameObject()
	{
		s_scene.Add(this);
		transform = AddComponent<Transform>();
	}

	public T AddComponent<T>() where T : Component, new()
	{
		T component = new() { gameObject = this };
		m_components.Add(component);
		return component;
	}

	public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public Collider2D collider2D => gameObject.GetComponent<Collider2D>();
	public Rigidbody2D rigidbody2D => gameObject.GetComponent<Rigidbody2D>();
	public Renderer renderer => gameObject.GetComponent<Renderer>();
}

public class Transform : Component { public Vector3 position; }
public class Behaviour : Component { public bool enabled = true; }
public class MonoBehaviour : Behaviour {}
public class GUIText : Behaviour {}
public class Renderer : Behaviour {}
public class Rigidbody2D : Component { public Vector2 velocity; }
public class Collider2D : Component {}
public class BoxCollider2D : Collider2D { public Vector2 size; }
public class Material {}
public class RenderTexture {}
public struct LayerMask { public int value; }

public struct RaycastHit2D
{
	public Collider2D collider;
	public static implicit operator bool(RaycastHit2D hit) => hit.collider;
}

public static class Physics2D
{
	public static Vector2 gravity = new(0f, -9.81f);
	/// <summary>
	/// Reports any masked box touching the segment's bounding rectangle, first in scene order,
	/// whereas Unity returns the closest hit along the ray.
	/// </summary>
	public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, LayerMask layerMask) => new() { collider = Find(origin, origin + direction * distance, layerMask.value, null) };
	public static Collider2D OverlapArea(Vector2 a, Vector2 b) => Find(a, b, -1, null);

	static Collider2D Find(Vector2 a, Vector2 b, int mask, Collider2D self) => Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(box =>
	{
		Vector2 d = box.transform.position * 2f - a - b;
		return box != self && (mask >> box.gameObject.layer & 1) == 1 && Math.Abs(d.x) <= box.size.x + Math.Abs(b.x - a.x) && Math.Abs(d.y) <= box.size.y + Math.Abs(b.y - a.y);
	});

	internal static void Step()
	{
		foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
		{
			body.velocity += gravity * Time.deltaTime;
			Move(body, new(body.velocity.x, 0f));
			Move(body, new(0f, body.velocity.y));
		}
	}

	static void Move(Rigidbody2D body, Vector3 velocity)
	{
		Vector3 to = body.transform.position + velocity * Time.deltaTime;
		Vector2 h = (body.collider2D as BoxCollider2D).size * 0.5f;
		if (Find(to - h, to + h, -1, body.collider2D))
		{
			body.velocity -= velocity;
		}
		else
		{
			body.transform.position = to;
		}
	}
}

public static class Graphics
{
	public static Material lastMaterial;
	/// <summary>
	/// Only records the material; unlike Unity, nothing is drawn.
	/// </summary>
	public static void Blit(RenderTexture source, RenderTexture destination, Material material) => lastMaterial = material;
}

public static class Application
{
	public static Action[] levels;
	public static int loadedLevel;
	public static bool isPlaying = true;
	static Action s_load;

	public static void LoadLevel(int index) => s_load = () =>
	{
		GameObject.s_scene.Clear();
		levels[loadedLevel = index]();
		Call("Start");
	};

	public static void Quit() => isPlaying = false;

	public static void Frame(KeyCode[] keys)
	{
		Input.s_down = keys.Except(Input.s_held).ToArray();
		Input.s_held = keys;
		s_load?.Invoke();
		s_load = null;
		Call("FixedUpdate");
		Physics2D.Step();
		Call("Update");
		Call("OnRenderImage", null, null);
	}

	static void Call(string name, params object[] args)
	{
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
		{
			// Only non-public methods are found, and Start runs only when a level loads, while
			// Unity calls public ones too and starts components added later.
			behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, args);
		}
	}
}
