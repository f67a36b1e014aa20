/*
 * Lets the player drag, pinch-scale and twist-rotate this object through EasyTouch's static
 * gesture events, hooked in OnEnable and unhooked on disable and destroy. Every instance hears
 * every gesture, so the handlers compare gesture.pickObject. A drag start on this object sets
 * canDrag, which gates pinch and twist until the drag ends. Entering the ButtonGarbageParent
 * trigger arms readyTrash, so the object is deleted at drag end.
 */
using UnityEngine;

public class DragObjects : MonoBehaviour {

	#region Drag Delegate
	public delegate void DragginObject();
	public event DragginObject OnDragObject;
	#endregion

	public bool FixedAxisDrag, IsDraging;
	public float minX, maxX, minY, maxY;
	/// <summary>
	/// Read again when unsubscribing, so the pinch and twist handlers are removed only if it is
	/// still true at that moment.
	/// </summary>
	public bool UsePinchAndZoom = true;

	private GameObject TrashObj;
	private Vector3 deltaPosition;
	private bool newPivot;
	private bool canDrag;
	private bool isTwist;
	
	private bool readyTrash;

	private SimpleSlideAnimation slider;

	#region Unity 
	void OnEnable(){
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragEnd += On_DragEnd;

		if(UsePinchAndZoom){
			EasyTouch.On_PinchIn += On_PinchIn;
			EasyTouch.On_PinchOut += On_PinchOut;
			EasyTouch.On_PinchEnd += On_PinchEnd;
			EasyTouch.On_Twist += On_Twist;
			EasyTouch.On_TwistEnd += On_TwistEnd;
		}
	}

	void Start () {
		slider = GetComponent<SimpleSlideAnimation> ();
		TrashObj = GameObject.Find ("ButtonGarbage");
	}

	void OnDisable(){
		// OnDisable and OnDestroy both unsubscribe; removing a handler that is no longer attached
		// leaves a C# event unchanged, so the second call does nothing.
		UnsubscribeEvent();
	}

	void OnDestroy(){
		UnsubscribeEvent();
	}
	#endregion

	private void UnsubscribeEvent(){
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragEnd -= On_DragEnd;

		if(UsePinchAndZoom){
			EasyTouch.On_PinchIn -= On_PinchIn;
			EasyTouch.On_PinchOut -= On_PinchOut;
			EasyTouch.On_PinchEnd -= On_PinchEnd;
			EasyTouch.On_Twist -= On_Twist;
			EasyTouch.On_TwistEnd -= On_TwistEnd;
		}
	}




	#region Touch Method

	private void On_DragStart( Gesture gesture){
		// Runs for every drag start in that scene, not only drags of this object, because this
		// test comes before the pickObject check.
		if(Application.loadedLevelName=="4_Nail_Painter"){
			if(Painter.Instance!=null)
				Painter.Instance.CanDraw = false;
		}

		if (slider != null)
			slider.Stop ();
		
		if (gesture.pickObject == gameObject) {
			canDrag = true;
			if (gameObject.name.Contains ("Tool"))
				Painter.Instance.DrawIdle = false;

			if( gesture.touchCount ==1){
				Vector3 pos = gesture.GetTouchToWordlPoint(5);
				// Keeps the offset between touch and object so the grabbed spot stays under the
				// finger. An object at (1, 0) touched at (1.2, 0.1) stores (0.2, 0.1), and a later
				// touch at (2, 0) moves it to (1.8, -0.1).
				deltaPosition = pos - transform.position;
			}
		}
	}

	private void On_Drag( Gesture gesture){
		if (slider != null)
			slider.Stop ();

		if( gesture.pickObject == gameObject && gesture.touchCount == 1) {
			Vector3 pos = gesture.GetTouchToWordlPoint(5);

			if( newPivot){
				deltaPosition = pos - transform.position;
				newPivot = false;
			}

			IsDraging = true;
			transform.position = pos - deltaPosition;
			if( FixedAxisDrag){
				// Clamping uses localPosition, so the limits are in the parent's space and apply
				// after the touch has placed the object.
				transform.localPosition = new Vector3( Mathf.Clamp( transform.localPosition.x, minX, maxX), Mathf.Clamp( transform.localPosition.y, minY, maxY), transform.localPosition.z);
			}
		}
	}

	private void On_DragEnd( Gesture gesture){
		if (slider != null)
			slider.Stop ();

		if( gesture.pickObject == gameObject){
			canDrag = IsDraging = false;
			if (gameObject.name.Contains ("Tool"))
				Painter.Instance.DrawIdle = true;
		}

		// Tested outside the pickObject check, so any drag end while this object sits in the
		// garbage trigger closes the bin sprite and destroys this object.
		if (readyTrash) {
			readyTrash = false;
			TrashObj.GetComponent<tk2dSlicedSprite>().SetSprite("trash_closed");
			Destroy(gameObject);
		}
	}

	// Zoom with 2 fingers
	private void On_PinchIn( Gesture gesture){
		if(canDrag){
			// The change scales with frame time and shrinks x and y by the same amount, with z
			// forced to 1. The step is skipped when x would not stay above 0.01.
			float deltaPinch = Time.deltaTime * gesture.deltaPinch / 25f; 
			Vector3 curScale = transform.localScale;
			isTwist = true;

			if( curScale.x - deltaPinch > 0.01f)
				transform.localScale  = new Vector3( curScale.x - deltaPinch, curScale.y - deltaPinch, 1); 
		}
	}

	private void On_PinchOut( Gesture gesture){
		if(canDrag){
			float deltaPinch = Time.deltaTime * gesture.deltaPinch / 25f; 
			Vector3 curScale = transform.localScale;
			isTwist = true;

			// Growth stops once x would reach 3; only x is tested against the limit.
			if( curScale.x  + deltaPinch < 3)
				transform.localScale  = new Vector3( curScale.x + deltaPinch, curScale.y + deltaPinch, 1); 
		}
	}

	private void On_PinchEnd( Gesture gesture){
		isTwist = false;
	}

	// Rotate two fingers
	private void On_Twist( Gesture gesture){
		if(canDrag){
			isTwist = true;
			transform.Rotate(new Vector3(0,0,gesture.twistAngle));
		}
	}

	private void On_TwistEnd( Gesture gesture){
		isTwist = false;
	}

	#endregion

	void OnTriggerEnter(Collider other){
		if (other.name == "ButtonGarbageParent") {
			TrashObj.GetComponent<tk2dSlicedSprite>().SetSprite("trash_open");
			readyTrash = true;
		}
	}

	void OnTriggerExit(Collider other){
		if (other.name == "ButtonGarbageParent") {
			TrashObj.GetComponent<tk2dSlicedSprite>().SetSprite("trash_closed");
			readyTrash = false;
		}
	}


}
