/*
 * Each fixed step pushes the car (the CharacterManager's transform) right in world space from
 * initialXPosition. Past endDistance, the result depends on this object's name. The wash or wheel
 * variant jumps back and calls AutomaticWashManager for the next run, looping. Paint_Character
 * stops and halts the MoveCarWheels movement.
 */
using UnityEngine;

public class MoveCar : MonoBehaviour {

	#region Variables

	//Common
	public float speed;

	public float initialXPosition = -0.3f;

	public float endDistance = 1.25f;

	public bool isCarWheels;

	private bool isMoving = true;
	private Transform carTransform;
	private AutomaticWashManager automaticWashManagerRef;
	private PaintCarManager paintCarManagerRef;

	#endregion

	#region Unity

	void OnEnable()
	{
		// Re-enabling restarts movement from the start position, even after a Paint_Character
		// stop.
		isMoving = true;
		automaticWashManagerRef = FindObjectOfType(typeof(AutomaticWashManager)) as AutomaticWashManager;
		CharacterManager characterManager = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;

		if ( characterManager != null)
		{
			carTransform = characterManager.transform;
			carTransform.position = new Vector3(initialXPosition, carTransform.position.y, carTransform.position.z);
		}
	}

	void Start () {
	
		automaticWashManagerRef = FindObjectOfType(typeof(AutomaticWashManager)) as AutomaticWashManager;

		paintCarManagerRef = GetComponent<PaintCarManager>();

		carTransform = (FindObjectOfType(typeof(CharacterManager)) as CharacterManager).transform;
		carTransform.position = new Vector3(initialXPosition, carTransform.position.y, carTransform.position.z);

	}
	
	void FixedUpdate () {

		if (isMoving)
		{
			// Speed is divided by 100: speed 50 at 0.02 s per step moves 0.01, so the trip from
			// -0.3 to 1.25 takes 155 steps.
			float moveSpeed = (speed * Time.deltaTime) / 100;
			carTransform.Translate(Vector3.right * moveSpeed, Space.World);

			if (transform.name.Contains("Automatic_Wash") || isCarWheels)
			{
				if (carTransform.position.x > endDistance)
				{
					carTransform.position = new Vector3(initialXPosition, carTransform.position.y, carTransform.position.z);
					automaticWashManagerRef.CallNextRun();
				}

			} else if (transform.name.Contains("Paint_Character"))
			{
				if (carTransform.position.x > endDistance)
				{
					isMoving = false;

					(FindObjectOfType(typeof(MoveCarWheels)) as MoveCarWheels).StopMove();
					
					// Wheel rotation is stopped only when the paint manager's secondRun object is
					// inactive; otherwise the wheels keep spinning after movement stops.
					if (!paintCarManagerRef.secondRun.active)
						(FindObjectOfType(typeof(MoveCarWheels)) as MoveCarWheels).StopRotate();
				}	
			}
		}
	}
	#endregion
}
