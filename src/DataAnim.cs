/*
 * Base record for one tween: the target transform, speed, start and end values, whether to return
 * to the start, and a callback. Its Update does nothing, so subclasses supply the per-frame step.
 */
using UnityEngine;

public class DataAnim
{
	public Transform obj;
	public AnimationCallback callback;
	public float speed = 6f;
	public Vector3 initialValue = Vector3.zero;
	public Vector3 targetValue = Vector3.zero;
	public bool needToCameBack = true;

	public DataAnim (Transform obj, float speed, Vector3 targetValue, AnimationCallback callback, bool cameback = false)
	{
		this.obj = obj;
		this.speed = speed;
		this.targetValue = targetValue;
		this.callback  = callback;
		this.needToCameBack = cameback;
	}
	
	public virtual void Update ()
	{
	}
}
