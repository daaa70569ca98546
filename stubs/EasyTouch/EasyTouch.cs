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
			if (!collider.enabled)
			{
				continue;
			}
			Transform t = collider.transform;
			// The screen point at the collider's depth, inside it in x and y.
			Vector3 atDepth = new Vector3(point.x, point.y, t.position.z);
			bool hit = collider.ClosestPoint(atDepth) == atDepth;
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
