/*
 * Runs a two-pass wash: Open sets the painter to paint foam with several tool points instead of
 * the mouse while the overlay slides across, and FixedUpdate feeds each tool's screen position
 * into its pencil. CallNextRun switches to an erasing pass on the same layer, then hands over to
 * the next scene, while ChangeCarSpeed ties the speeds to the Handler's height.
 */
using UnityEngine;
using System.Collections;

public class AutomaticWashManager : BaseScene
{
	private int currentRun = 0;
	private FadeCamera fadeCamera;
	
	public Texture2D FoamTexture;
	
	public GameObject firstRun;
	public GameObject secondRun;
	
	public Transform DryToolPoint;
	public GameObject CarWheels;
	
	public Transform[] AllPainterToolsSet1;
	public Transform[] AllPainterToolsSet2;
	
	private CharacterManager carRef;
	private MoveCarWheels moveCarWheels;
	
	public float InitialOnGUICarPosX = -910;
	public float LimitOnGUICarX= 1200;
	public float SpeedOnGUICar = 10.0f;
	
	private GameObject handler;
	private float initialHandlerPosition;
	
	void FixedUpdate()
	{
		// Each set needs a pencil array of its own length, allocated by Open or CallNextRun;
		// writing CustomMousePosition also turns off the painter's mouse input.
		if(firstRun.active)
		{
			for(int i = 0; i < AllPainterToolsSet1.Length; i++)
			{
				Painter.Instance.MultiPincels[i].CustomMousePosition = Camera.main.WorldToScreenPoint(AllPainterToolsSet1[i].position);
			}
		}else{
			for(int i = 0; i < AllPainterToolsSet2.Length; i++)
			{
				Painter.Instance.MultiPincels[i].CustomMousePosition = Camera.main.WorldToScreenPoint(AllPainterToolsSet2[i].position);
			}
		}
	}
	
	public override void Open()
	{
		gameObject.SetActiveRecursively(true);
		
		secondRun.SetActiveRecursively(false);
		
		carRef = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
		
		moveCarWheels = ((GameObject)Instantiate(CarWheels)).GetComponent<MoveCarWheels>();
		moveCarWheels.MoveWheels();
		
		Painter.Instance.UseMultiplePincels = Painter.Instance.DontUseMouseToPaint = true;
		
		// Pencils are allocated before the brush call because its BaseInitialize resets every
		// entry of MultiPincels.
		Painter.Instance.InitializeMultiPincels(AllPainterToolsSet1.Length);
		
		carRef.GTCarWheels.enabled = carRef.GTCarWheelsDirty.enabled = carRef.GTCarDirtyLevel1.enabled = false;
		
		Painter.Instance.OnGUIPosition = new Vector2(InitialOnGUICarPosX ,Painter.Instance.OnGUIPosition.y);
		
		Painter.Instance.InitializeTextureBrush(FoamTexture, false , ref carRef.GTCarDirtyLevel2, (Texture2D)carRef.GTCarDirtyLevel2.texture);
		
		//==== FIX CHARACTERS INITIAL OFFSET
		handler = GameObject.Find("Handler");
		initialHandlerPosition = handler.transform.position.y;
		
		
		if(SelectCharacters.SelectedCharacterIndex == 8 || SelectCharacters.SelectedCharacterIndex == 10){
			Transform tmp =  moveCarWheels.transform.Find("WheelsBehind");
			tmp.localPosition = new Vector3(-10.5f,  tmp.localPosition.y, tmp.localPosition.z);
		}
		
		StartCoroutine(MoveOnGUICar());
		Camera.main.GetComponent<FadeCamera>().StartFade();
		
		Camera.main.depth = 0;
		WaterDropsManager.Instance.BruteHideWaterDrops();
		
		// Updates the speeds four times a second, starting half a second in.
		InvokeRepeating("ChangeCarSpeed", 0.5f, 0.25f);
		
		
	}
	
	void SelectDryWaterTool()
	{
		WaterDropsManager.Instance.HideWaterDrops();
	}
	
	public override void Close()
	{
		base.Close();
		
		GetComponent<AnimateEyes>().StopAnimateEyes();
		
		// Resets so that the first CallNextRun after reopening goes to the second pass again.
		currentRun = 0;
		
		if(carRef != null)
			carRef.GTCarDirtyLevel2.enabled = false;
	}
	
	
	public void CallNextRun()
	{
		currentRun++;
		
		switch(currentRun)
		{
			case 1:
				
				moveCarWheels.MoveWheels();
				Camera.main.GetComponent<FadeCamera>().StartFade();
				
				firstRun.SetActiveRecursively(false);
				secondRun.SetActiveRecursively(true);
				
				Painter.Instance.InitializeMultiPincels(AllPainterToolsSet2.Length);
				
				Painter.Instance.OnGUIPosition = new Vector2(InitialOnGUICarPosX ,Painter.Instance.OnGUIPosition.y);
				
				Color tmpColor = Color.white;
				tmpColor.a = 0.003f;
				// Its base is the layer's current texture, which is the foamed copy from the first
				// pass.
				Painter.Instance.InitializeEraserBrush(tmpColor,(Texture2D)carRef.GTCarDirtyLevel2.texture, ref carRef.GTCarDirtyLevel2);
				
				
				StartCoroutine(MoveOnGUICar());
				
				WaterDropsManager.Instance.ShowWaterDrops();
				
				break;
			case 2:
			default:
				
				// Stops the speed updates so the fixed wheel speed below is not overwritten.
				CancelInvoke("ChangeCarSpeed");
				moveCarWheels.Speed = 3.4f;
				
				Painter.Instance.UseMultiplePincels = Painter.Instance.DontUseMouseToPaint = false;	
				
				
				SceneManager.Instance.NextScene();
					
				break;
		}
	}
	
	/// <summary>
	/// Moves the overlay right by SpeedOnGUICar per second until it reaches LimitOnGUICarX. The
	/// speed is read each frame, so ChangeCarSpeed changes it mid-slide. At 102.5, the run from
	/// -910 to 1200 takes about 20.6 seconds.
	/// </summary>
	private IEnumerator MoveOnGUICar()
	{
		
		while(Painter.Instance.OnGUIPosition.x < LimitOnGUICarX)
		{
			Painter.Instance.OnGUIPosition += Vector2.right * SpeedOnGUICar * Time.deltaTime;
			yield return null;
		}
		
		
	}
	/// <summary>
	/// Scales all three speeds by 2 × offset + 1, where offset is the handler's rise since Open. An
	/// offset of 0 gives 102.5, 8 and 3.4; an offset of 0.5 doubles them; an offset of -0.5 stops
	/// them all.
	/// </summary>
	public void ChangeCarSpeed()
	{
		float newPos = handler.transform.position.y;
		newPos -= initialHandlerPosition;
		
		//5 * 20.5f = 102.5
		SpeedOnGUICar = 102.5f * (newPos * 2 + 1);
		transform.GetComponent<MoveCar>().speed = 8f * (newPos * 2 + 1);
		
		moveCarWheels.Speed = 3.4f * (newPos * 2 + 1);
	}
}
