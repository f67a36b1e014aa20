/*
 * After MoveWheels, slides this object from InitialPosition toward EndPosition at Speed units per
 * second. It spins the children by enabling their AnimateRotate components, which Start caches one
 * per child, so the rotate calls need Start to have run.
 */
using UnityEngine;

public class MoveCarWheels : MonoBehaviour {

	private Transform ownTransform;
	private bool moveWheels;

	private AnimateRotate[] wheelsRotate;

	public float Speed = 10;
	public Vector3 InitialPosition = Vector2.zero, EndPosition = Vector2.zero;

	#region Unity
	void Start () {
		ownTransform = transform;
		wheelsRotate = new AnimateRotate[ownTransform.childCount];

		for (int i = 0; i < ownTransform.childCount; i++) {

			wheelsRotate[i] = ownTransform.GetChild(i).GetComponent<AnimateRotate>();
		}
	}

	void FixedUpdate()
	{
		if (moveWheels) {
			ownTransform.position += (EndPosition - ownTransform.position).normalized * Speed * Time.deltaTime;

			// With Speed 10 and 0.02 s per step, each move is 0.2, well under the snap distance of
			// 1, so the object lands on EndPosition rather than passing it.
			if (Vector3.Distance(ownTransform.position, EndPosition) < 1){
				moveWheels = false;
				ownTransform.position = EndPosition;
			}
		}
	}
	#endregion

	#region Public Methods

	public void MoveWheels()
	{
		// MoveWheels may run before Start, so it caches the transform itself.
		if (ownTransform == null)
			ownTransform = transform;

		ownTransform.position = InitialPosition;

		moveWheels = true;
	}

	public void RotateWheels(float speed = -200)
	{
		for (int i = 0; i < wheelsRotate.Length; i++) {
			wheelsRotate[i].speed = speed;
			wheelsRotate[i].enabled = true;
		}
	}

	public void StopMove()
	{
		moveWheels = false;
	}

	public void StopRotate()
	{
		for (int i = 0; i < wheelsRotate.Length; i++) {
			wheelsRotate[i].enabled = false;
		}
	}
	#endregion


}
