/*
 * While this object is dragged, turns it to face the touch point placed on its own z plane.
 * Triggers tagged ToolLimit clear a rotation flag on entry and set it again on exit.
 */
using UnityEngine;

public class DragRotateObjects : MonoBehaviour {

	/// <summary>
	/// Only canRotateLeft has an initializer, so canRotateRight starts false.
	/// </summary>
	bool canRotateRight, canRotateLeft = true;
	Vector3 lastPos = Vector3.zero;
	public bool GreaterThanAngle = true;
	
	void OnEnable(){
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragEnd += On_DragEnd;
	}

	void OnDisable(){
		UnsubscribeEvent();
	}

	void OnDestroy(){
		UnsubscribeEvent();
	}

	void OnTriggerEnter(Collider obj){
		Debug.Log("Enter: " + obj.name);
		if(obj.CompareTag("ToolLimit")){
			// Names are tested for "1" before "2", so a name holding both changes only
			// canRotateLeft.
			if( obj.name.Contains("1"))
				canRotateLeft = false;
			else if( obj.name.Contains("2"))
				canRotateRight = false;
		}
	}
	
	void OnTriggerExit(Collider obj){
		Debug.Log("Exit: " + obj.name);
		if(obj.CompareTag("ToolLimit")){
			if( obj.name.Contains("1"))
				canRotateLeft = true;
			else if( obj.name.Contains("2"))
				canRotateRight = true;
		}
	}

	private void UnsubscribeEvent(){
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragEnd -= On_DragEnd;
	}

	private void On_DragStart( Gesture gesture){
		if (gesture.pickObject == gameObject && gesture.touchCount == 1) {
		}
	}
	
	private void On_Drag( Gesture gesture){
		if (gesture.pickObject == gameObject) {
			Vector3 point = gesture.GetTouchToWordlPoint (5f);
			Vector3 dir = (lastPos - point).normalized;
			// Moving the target to this object's z keeps the turn in that plane; LookAt aims the
			// forward axis at it, with world right as the up hint.
			point.z = transform.position.z;

			transform.LookAt(point, Vector3.right);
			Debug.Log(dir);
			lastPos = point;
		}
	}
	
	private void On_DragEnd( Gesture gesture){
		if( gesture.pickObject == gameObject){

		}
	}
}
