/*
 * Tweens local scale toward a target, optionally back again, then runs the callback and removes
 * itself.
 */
using UnityEngine;

public class ScaleAnim : DataAnim
{

	public ScaleAnim (Transform obj, float speed, Vector3 targetValue, AnimationCallback callback, bool cameback = false) : base (obj, speed, targetValue, callback, cameback)
	{
		this.initialValue = obj.localScale;
	}

	public override void Update ()
	{
		// Each frame covers deltaTime × speed of the remaining gap, for example 0.016 × 10 = 16%.
		// Lerp clamps t at 1, so a long frame snaps to the target.
		obj.localScale = Vector3.Lerp (obj.localScale, this.targetValue, Time.deltaTime * this.speed);
		
		if (Vector3.Distance (obj.localScale, targetValue) < 0.01f) {
			if(needToCameBack == true) {
				targetValue = initialValue;
				needToCameBack = false;
			} else {
				if(callback != null) {
					callback ();
				}
				BasicAnimation.Instance.AllAnimations.Remove (this);
			}
		}
	}


}
