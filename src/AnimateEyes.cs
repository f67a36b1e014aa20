/*
 * Blinks a character's eye: a repeating timer starts one open, half-closed, closed coroutine per
 * cycle, swapping tk2d frames on the object named LayerEye in sprite mode or toggling the
 * CharacterManager's GTCarEye otherwise, which has no half-closed state. A touch cancels timer and
 * coroutine, holds the eye closed for touchClosedTime, reopens it and restarts the timer, while
 * canTouchCharacter ignores further touches until then.
 */
using UnityEngine;
using System.Collections;

public class AnimateEyes : MonoBehaviour {
	
	public bool isSprite;
	
	public float wakeUpTime;
	public float closingTime;
	public float closedTime;
	
	public float touchClosedTime;
	
	private bool canTouchCharacter = true;
	
	private CharacterManager characterRef;

	// Use this for initialization
	void Start () {
		float totalTime = this.wakeUpTime + this.closingTime + this.closedTime;
		// The period equals one full coroutine, e.g. 1 + 0.2 + 0.3 gives 1.5 s, so cycles do not
		// overlap.
		InvokeRepeating ("StartEyeAnimation", 0.1f, totalTime);
		
		if (!isSprite) {
			// Only looked up outside sprite mode, so OpenEye and CloseEye then need a
			// CharacterManager in the scene.
			characterRef = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
		}
	}
	
	public void StopAnimateEyes () {
		CancelInvoke ();
		StopAllCoroutines ();
	}
	
	void StartEyeAnimation () {
		StartCoroutine (LoopEyeAnimation ());
	}
	
	void StartEyeTouchedAnimation () {
		
		if (canTouchCharacter) {
			canTouchCharacter = false;
			CancelInvoke ();
			StopAllCoroutines ();
			StartCoroutine (LoopEyeTouchedAnimation ());
		}
	}
	
	IEnumerator LoopEyeAnimation() {
		OpenEye ();
		yield return new WaitForSeconds(this.wakeUpTime);
		MidCloseEye ();
		yield return new WaitForSeconds(this.closingTime);
		CloseEye ();
		yield return new WaitForSeconds(this.closedTime);
	}
	
	IEnumerator LoopEyeTouchedAnimation() {
		CloseEye ();
		yield return new WaitForSeconds(this.touchClosedTime);
		MidCloseEye ();
		yield return new WaitForSeconds(this.closingTime);
		OpenEye ();
		float totalTime = this.wakeUpTime + this.closingTime + this.closedTime;
		InvokeRepeating ("StartEyeAnimation", 0.1f, totalTime);
		canTouchCharacter = true;
	}
	
	void OpenEye () {
		if (isSprite) {
			GameObject.Find ("LayerEye").GetComponent<tk2dSprite> ().SetSprite (8);
		} else {
			characterRef.GTCarEye.enabled = true;
		}
	}
	
	void MidCloseEye () {
		if (isSprite) {
			GameObject.Find ("LayerEye").GetComponent<tk2dSprite> ().SetSprite (7);
		}
	}
	
	void CloseEye () {
		if (isSprite) {
			GameObject.Find ("LayerEye").GetComponent<tk2dSprite> ().SetSprite (10);
		} else {
			characterRef.GTCarEye.enabled = false;
		}
	}
}
