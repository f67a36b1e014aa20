// Stand-in for the EasyTouch plug-in: a component in the scene that turns the host's mouse into
// touch-down/up and drag-start/drag/drag-end gestures; pickObject is the object whose collider is
// under the pointer when the touch starts. One pointer has no two fingers, so pinch and twist are
// raised by the host (Pinch, Twist).
using UnityEngine;

public class Gesture {
	public GameObject pickObject;
	public int touchCount = 1;
	public Vector2 position;
	public float deltaPinch, twistAngle;

	public Vector3 GetTouchToWordlPoint(float z) { return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z)); }
}

public class EasyTouch : MonoBehaviour {
	public delegate void TouchHandler(Gesture gesture);
	public static event TouchHandler On_TouchDown, On_TouchUp, On_DragStart, On_Drag, On_DragEnd;
	public static event TouchHandler On_PinchIn, On_PinchOut, On_PinchEnd, On_Twist, On_TwistEnd;

	/// <summary>Pointer travel in pixels before a touch becomes a drag.</summary>
	public float dragThreshold = 5;
	GameObject picked;
	Vector2 start;
	bool dragging;

	void Update() {
		Vector2 position = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			Collider hit = Host.Pick(position);
			picked = hit ? hit.gameObject : null;
			start = position;
			dragging = false;
		}
		if (Input.GetMouseButton(0)) {
			Raise(On_TouchDown, picked, position);
			if (!dragging && Vector2.Distance(position, start) > dragThreshold) {
				dragging = true;
				Raise(On_DragStart, picked, position);
			}
			if (dragging) Raise(On_Drag, picked, position);
		}
		if (Input.GetMouseButtonUp(0)) {
			if (dragging) Raise(On_DragEnd, picked, position);
			Raise(On_TouchUp, picked, position);
			dragging = false;
		}
	}

	static void Raise(TouchHandler handler, GameObject pick, Vector2 position, float pinch = 0, float twist = 0) {
		if (handler != null) handler(new Gesture { pickObject = pick, position = position, deltaPinch = pinch, twistAngle = twist });
	}

	/// <summary>A second finger pinches an object held by the first: grows it for a positive delta, shrinks it for a negative one.</summary>
	public static void Pinch(GameObject target, float delta) {
		Vector2 position = Camera.main.WorldToScreenPoint(target.transform.position);
		Raise(On_DragStart, target, position);
		Raise(delta > 0 ? On_PinchOut : On_PinchIn, target, position, System.Math.Abs(delta));
		Raise(On_PinchEnd, target, position);
		Raise(On_DragEnd, target, position);
	}

	/// <summary>Two fingers on an object turn it by the given degrees.</summary>
	public static void Twist(GameObject target, float degrees) {
		Vector2 position = Camera.main.WorldToScreenPoint(target.transform.position);
		Raise(On_DragStart, target, position);
		Raise(On_Twist, target, position, 0, degrees);
		Raise(On_TwistEnd, target, position);
		Raise(On_DragEnd, target, position);
	}
}
