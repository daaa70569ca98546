// Stand-in for the EasyTouch plug-in: Gesture and the touch events, fed by the host's finger through
// Touch, Move and Release (held fingers raise On_TouchDown every frame).
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	public Vector2 position;

	// The object whose collider lies under the screen point, the one nearest the main camera first.
	public GameObject GetCurrentPickedObject()
	{
		Camera cam = Camera.main;
		Vector3 point = cam.ScreenToWorldPoint(position);
		GameObject picked = null;
		float nearest = float.MaxValue;
		foreach (var collider in Object.FindObjectsOfType<Collider>())
		{
			if (!collider.enabled || !collider.gameObject.activeInHierarchy)
			{
				continue;
			}
			Transform t = collider.transform;
			Vector3 scale = t.lossyScale;
			bool hit = false;
			var sphere = collider as SphereCollider;
			var box = collider as BoxCollider;
			if (sphere != null)
			{
				Vector2 d = new Vector2(point.x - t.position.x, point.y - t.position.y);
				hit = d.magnitude <= sphere.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			}
			else if (box != null)
			{
				Vector3 center = t.position + Vector3.Scale(box.center, scale);
				Vector3 half = Vector3.Scale(box.size, scale) * 0.5f;
				hit = Mathf.Abs(point.x - center.x) <= Mathf.Abs(half.x) && Mathf.Abs(point.y - center.y) <= Mathf.Abs(half.y);
			}
			float depth = Vector3.Dot(t.position - cam.transform.position, cam.transform.forward);
			if (hit && depth < nearest)
			{
				nearest = depth;
				picked = collider.gameObject;
			}
		}
		return picked;
	}
}

public static class EasyTouch
{
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);

	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;
	public static event TouchUpHandler On_TouchUp;

	private static bool _held;
	private static Vector2 _position;

	static EasyTouch()
	{
		Engine.FrameStarted += () =>
		{
			if (_held && On_TouchDown != null)
			{
				On_TouchDown(Current());
			}
		};
		Engine.Resetting += () =>
		{
			_held = false;
			On_TouchStart = null;
			On_TouchDown = null;
			On_TouchUp = null;
		};
	}

	private static Gesture Current()
	{
		return new Gesture { fingerIndex = 0, position = _position };
	}

	// Stand-in only: finger 0 goes down at screenPos.
	public static void Touch(Vector2 screenPos)
	{
		_held = true;
		_position = screenPos;
		if (On_TouchStart != null)
		{
			On_TouchStart(Current());
		}
	}

	// Stand-in only: the held finger moves to screenPos.
	public static void Move(Vector2 screenPos)
	{
		_position = screenPos;
	}

	// Stand-in only: the held finger is lifted.
	public static void Release()
	{
		if (!_held)
		{
			return;
		}
		_held = false;
		if (On_TouchUp != null)
		{
			On_TouchUp(Current());
		}
	}
}
