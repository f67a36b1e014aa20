/*
 * Moves its transform between InitialPosition and TargetPosition, in local or world space
 * according to UseLocalPosition. SlideIn snaps to InitialPosition and eases toward TargetPosition
 * in a coroutine, and SlideOut does the reverse. The isSlidingIn flag lets a newer slide in the
 * other direction end the older loop. The stop flag ends either loop after Stop or on disable.
 * Each coroutine ends by snapping exactly to its end point.
 */
using UnityEngine;
using System.Collections;

public class SimpleSlideAnimation : MonoBehaviour {
	
	public float TimeSliding = 3f;
	public Vector3 InitialPosition = Vector3.zero;
	public Vector3 TargetPosition = Vector3.zero;
	public bool SlideOnStart = false;
	public bool SlideOnEnable = false;
	public bool UseLocalPosition = false;
	
	Transform ownTransform;
	bool isSlidingIn = false;
	bool stop = false;
	
	void OnEnable () {
		// Clears the stop left by OnDisable so slides can run again.
		isSlidingIn = stop = false;
		
		// OnEnable runs before Start, so the transform must be cached here for SlideOnEnable.
		if(ownTransform == null) ownTransform = transform;
		if(SlideOnEnable) SlideIn ();
	}
	
	void OnDisable(){
		stop = true;
	}
	
	// Use this for initialization
	void Start () {
		ownTransform = transform;
		if(SlideOnStart) SlideIn ();
	}
	
	public void Stop(){
		stop = true;
	}
	
	// deslizar de arriba a abajo
	public void SlideIn(){
		
		isSlidingIn = true;
		stop = false;
		
		if(UseLocalPosition){
			ownTransform.localPosition = InitialPosition;
		}else{
			ownTransform.position = InitialPosition;
		}
		
		StartCoroutine( slideIn ());
	}
	
	IEnumerator slideIn(){
		
		float timer = 0;
		
		while( timer < TimeSliding && isSlidingIn == true && stop == false ){
			timer += Time.deltaTime;
			
			if(UseLocalPosition){
				// Lerps from the current position by a fraction that grows, so motion eases out.
				// With TimeSliding 3 and 0.1 s frames, the first frame covers 1/30 of the gap.
				ownTransform.localPosition = Vector3.Lerp( ownTransform.localPosition, TargetPosition, timer / TimeSliding );
			}else{
				ownTransform.position = Vector3.Lerp( ownTransform.position, TargetPosition, timer / TimeSliding );
			}
			
			// The distance check is in the same space as the positions.
			if( Vector3.Distance( UseLocalPosition ? ownTransform.localPosition : ownTransform.position, TargetPosition ) < 1) break;
				yield return null;
		}
		
		if(UseLocalPosition){
			ownTransform.localPosition = TargetPosition;
		}else{
			ownTransform.position = TargetPosition;
		}
	}
	
	// desizar de abajo a arriba
	public void SlideOut(){
		
		// Clearing isSlidingIn makes a running slideIn loop exit at its next check.
		isSlidingIn = stop = false;
		
		if(UseLocalPosition){
			ownTransform.localPosition = TargetPosition;
		}else{
			ownTransform.position = TargetPosition;
		}
		
		StartCoroutine( slideOut() );
	}
	
	IEnumerator slideOut(){
		
		float timer = 0;
		
		while( timer < TimeSliding && isSlidingIn == false && stop == false){
			timer += Time.deltaTime;
			
			if(UseLocalPosition){
				ownTransform.localPosition = Vector3.Lerp( ownTransform.localPosition, InitialPosition, timer / TimeSliding );
			}else{
				ownTransform.position = Vector3.Lerp( ownTransform.position, InitialPosition, timer / TimeSliding );
			}
			
			// The threshold is a fixed 1 unit, so a gap shorter than that ends the loop on the
			// first frame and snaps.
			if( Vector3.Distance( UseLocalPosition ? ownTransform.localPosition : ownTransform.position, InitialPosition ) < 1) break;
				yield return null;
		}
		
		if(UseLocalPosition){
			ownTransform.localPosition = InitialPosition;
		}else{
			ownTransform.position = InitialPosition;
		}
	}
}
