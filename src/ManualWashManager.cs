/*
 * Runs the manual wash scene. Start shows a full-screen ad; Open shows a banner, replaces any
 * previous car with one built from textures loaded by the selected character index, and attaches
 * the water drop manager to it. Each tool button slides its tool in and configures the shared
 * Painter with a colour and one of the car's dirt textures, with the texture field passed by
 * reference. While spray or water is the selected tool, Update moves the painter's brush to a
 * point offset from that tool on screen. DeselectTool stops painting and glides the tool back, and
 * no tool can be picked until that finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ManualWashManager : BaseScene
{
	public Texture2D FoamTexture;
	/// <summary>
	/// Upper bound used when clamping the selected index in Open.
	/// </summary>
	public int AmountCharacters = 15;
	
	// Tools
	public GameObject SprayToolObj;
	public GameObject SponjeToolObj;
	public GameObject WaterToolObj;
	public GameObject TowelToolObj;
	public GameObject WheelCleanerToolObj;
	
	public CharacterManager CharacterRef;
	
	/// <summary>
	/// Tool currently slid in; read by Update, the click guards, DeselectTool and the return
	/// animation.
	/// </summary>
	private GameObject lastToolSelected;
	
	private CharacterManager characterCreated;
	private ParticleSystem particleToolEffect;
	private Collider waterToolCollider;
	/// <summary>
	/// False while a deselected tool glides back; each click handler ignores clicks until
	/// GoesDefaultPlace sets it again.
	/// </summary>
	private bool isToolInDefaultPlace = true;
    private ManageStartApp manageStartApp;
	
	private void Start()
	{
		waterToolCollider = WaterToolObj.GetComponent<Collider>();

        // The ad prefab is instantiated by the main menu's Awake, so this lookup depends on that
        // scene having run first.
        if (manageStartApp == null)
        {
            manageStartApp = GameObject.Find("StartAppPrefab(Clone)").GetComponent<ManageStartApp>();
        }

        manageStartApp.ManagedShowInterstitial();
	}
	
	
	
	private void Update()
	{
		if (lastToolSelected == SprayToolObj)
		{
			// The brush follows a point offset from the tool's screen position. Example: on a
			// 1000x600 screen the spray point is 150 px left and 30 px up from the tool; for water
			// it is 150 px left and 240 px up.
			Vector2 sprayTool = Camera.main.WorldToScreenPoint(SprayToolObj.transform.position);
			sprayTool.x -= Screen.width * .15f;
			sprayTool.y += Screen.height * .05f;
			Painter.Instance.singlePincel.CustomMousePosition = sprayTool;
		}
		else if (lastToolSelected == WaterToolObj)
		{
			Vector2 waterTool = Camera.main.WorldToScreenPoint(WaterToolObj.transform.position);
			waterTool.x -= Screen.width * .15f;	
			waterTool.y += Screen.height * .4f;		
			Painter.Instance.singlePincel.CustomMousePosition = waterTool;
			
		}
	}
	
	public override void Open()
	{
		base.Open();

        // Looked up lazily, so either Start or Open may run first.
        if (manageStartApp == null)
        {
            manageStartApp = GameObject.Find("StartAppPrefab(Clone)").GetComponent<ManageStartApp>();
        }

        manageStartApp.ManagedShowBanner();
		
		// The previous car is destroyed, so reopening the scene leaves only one.
		if (characterCreated != null)
		{
			Destroy(characterCreated.gameObject);
		}
		
		// Clamped to 0..AmountCharacters+1 and written back; with 15 characters, an index of 20
		// becomes 16.
		int characterSelected = (int)Mathf.Clamp(SelectCharacters.SelectedCharacterIndex, 0, AmountCharacters + 1);
        SelectCharacters.SelectedCharacterIndex = characterSelected;
		
		
		string wheelsTexName = "wheels_";
		// Indices 8 and 10 use wheels_2; every other index uses wheels_1.
		if (characterSelected == 8 || characterSelected == 10) wheelsTexName += "2"; else wheelsTexName += "1";
		
		// Texture files are numbered from 1: index 3 loads Characters/4a, 4b, 4 and 4d, while
		// SetupCharacter gets the zero-based index back.
		characterSelected ++;
		CharacterData characterData = new CharacterData(
			Resources.Load("Characters/" + characterSelected + "a") as Texture2D,
			Resources.Load("Characters/" + characterSelected + "b") as Texture2D,
			Resources.Load("Characters/" + characterSelected) as Texture2D,
			Resources.Load("Characters/" + characterSelected + "d") as Texture2D,
			Resources.Load("Characters/" + wheelsTexName) as Texture2D
		);
		
		characterCreated = Instantiate(CharacterRef) as CharacterManager;
		
		characterCreated.SetupCharacter(characterSelected - 1, characterData);
		
		// The parent is set before Initialize runs, so the drops are set up against the new car.
		WaterDropsManager.Instance.ParentObject = characterCreated.transform;	
		WaterDropsManager.Instance.Initialize();
			
		
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	#region Spray
	
	private void ClickSprayButton()
	{
		// Ignored when this tool is already selected or a tool is still gliding back; the other
		// click handlers use the same guard.
		if (SprayToolObj == lastToolSelected || !isToolInDefaultPlace) return;
		
		// Stored so DeselectTool can stop the effect later.
		particleToolEffect = SprayToolObj.GetComponentInChildren<ParticleSystem>();
		
		SelectTool(SprayToolObj);
		
	}
	
	private void SelectSprayTool()
	{
		Color sprayColor = Color.white;
		sprayColor.a = 0.0f;
		
		// Alpha-zero colour on the first dirt layer; the wheel cleaner uses the same colour on the
		// wheel texture.
		Painter.Instance.InitializeEraserBrush(sprayColor, (Texture2D)characterCreated.GTCarDirtyLevel1.texture, ref characterCreated.GTCarDirtyLevel1);
		
		particleToolEffect.Play();
	}
	
	
	#endregion
	
	#region Sponje
	
	private void ClickSponjeButton()
	{
		if (SponjeToolObj == lastToolSelected || !isToolInDefaultPlace) return;
		
		SelectTool(SponjeToolObj);
	}
	
	private void SelectSponjeTool()
	{
		Painter.Instance.InitializeTextureBrush(FoamTexture, false, ref characterCreated.GTCarDirtyLevel2, (Texture2D)characterCreated.GTCarDirtyLevel2.texture, false);
	}
	#endregion
	
	#region Water
	private void ClickWaterTool()
	{
		if (WaterToolObj == lastToolSelected || !isToolInDefaultPlace) return;
		
		particleToolEffect = WaterToolObj.GetComponentInChildren<ParticleSystem>();
		
		SelectTool(WaterToolObj);
	}
	
	private void SelectWaterTool()
	{
		Color waterDrop = Color.white;
		
		// Water and towel use alpha 0.003 on the second dirt layer instead of alpha zero; the
		// towel hides the drops rather than starting particles.
		waterDrop.a = 0.003f;
		
		Painter.Instance.InitializeEraserBrush(waterDrop, (Texture2D)characterCreated.GTCarDirtyLevel2.texture, ref characterCreated.GTCarDirtyLevel2);
		
		particleToolEffect.Play();
	}
	#endregion
	#region Towel
	
	private void ClickTowelTool()
	{
		Debug.Log((TowelToolObj == lastToolSelected) + " : " + !isToolInDefaultPlace);
		if (TowelToolObj == lastToolSelected || !isToolInDefaultPlace) return;
		
		SelectTool(TowelToolObj);
	}
	
	private void SelectTowelTool()
	{
		Color towelColor = Color.white;
		
		towelColor.a = 0.003f;
		
		Painter.Instance.InitializeEraserBrush(towelColor, (Texture2D)characterCreated.GTCarDirtyLevel2.texture, ref characterCreated.GTCarDirtyLevel2);
		
		// Drops hidden here reappear only when the water tool is deselected.
		WaterDropsManager.Instance.HideWaterDrops();
	}
	#endregion
	
	#region Wheel Cleaner
	
	private void ClickWheelCleanerButton()
	{
		if (WheelCleanerToolObj == lastToolSelected || !isToolInDefaultPlace) return;
		
		SelectTool(WheelCleanerToolObj);
	}
	
	private void SelectWheelCleanerTool()
	{
		Color wheelColor = Color.white;
		wheelColor.a = 0.0f;
		
		Painter.Instance.InitializeEraserBrush(wheelColor, (Texture2D)characterCreated.GTCarWheelsDirty.texture, ref characterCreated.GTCarWheelsDirty);
	}
	
	#endregion
	
	private void DeselectTool()
	{
		// Drawing is disabled first, so nothing is painted while the tool glides back.
		Painter.Instance.CanDraw = false;
		
		isToolInDefaultPlace = false;
		
		StartCoroutine(GoesDefaultPlace());
		
		if (particleToolEffect != null) particleToolEffect.Stop();
		
		// Checked before any new selection, so lastToolSelected still names the tool being
		// released.
		if (lastToolSelected == WaterToolObj) WaterDropsManager.Instance.ShowWaterDrops();
	}
	
	
	
	public void NavigateNextScene()
	{
		SceneManager.Instance.NextScene();
	}
	
	
	#region Animation Tools
	
	private void SelectTool(GameObject tool)
	{
		// The old tool slides out before lastToolSelected is overwritten, since afterwards it
		// could no longer be reached.
		if (lastToolSelected != null) lastToolSelected.GetComponent<SimpleSlideAnimation>().SlideOut();
		
		tool.GetComponent<SimpleSlideAnimation>().SlideIn();
		
		lastToolSelected = tool;
	}
	
	
	/// <summary>
	/// Moves the selected tool back to its slide animation's TargetPosition over about a quarter
	/// second. Each frame it lerps from the current position by time*2, a factor growing to about
	/// 0.5, then snaps exactly onto the target and reopens tool selection.
	/// </summary>
	private IEnumerator GoesDefaultPlace()
	{
		float time = 0f;
		
		Vector3 targetPos = lastToolSelected.GetComponent<SimpleSlideAnimation>().TargetPosition;
		
		while (time < 0.25f)
		{
			time += Time.deltaTime;
			
			lastToolSelected.transform.localPosition = Vector3.Lerp(lastToolSelected.transform.localPosition, targetPos, time * 2.0f);
			yield return null;
		}
		
		isToolInDefaultPlace = true;
		
		lastToolSelected.transform.localPosition = targetPos;
	}
	
	#endregion
	
}
