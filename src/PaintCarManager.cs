using UnityEngine;
using Prime31;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene that paints and decorates the car, then shows it moving and can save it, e-mail it or post
/// it to Facebook.
/// </summary>
public class PaintCarManager : BaseScene {
	
	// Scroll Lists
	public GameObject firstRun;
	public GameObject secondRun;
	public GameObject paintScrollable;
	public GameObject patternScrollable;
	public GameObject carSprayScrollable;
	public GameObject stickersScrollable;
	public GameObject wheelsScrollable;
	
	// Arrays for decorations
	public Color[] colors;
	public Texture2D[] patterns;
	public Texture2D[] carSpray;
	public GameObject[] stickers;
	
	// Deactivate this when printing
	public GameObject[] ObjectsDeactiveWhenPrinting;
	
	// TOOLS
	public GameObject NormalPainterTool;
	public GameObject PatternPainterTool;
	public GameObject StickerPainterTool;
	
	// private References
	private CharacterManager carRef;
	private MoveCarWheels carWheelsRef;
	
	// When sharing the car, use this value to know if i need to send via email or facebook
	private int sendStatus;
	
	// Texture needed to print screen
	private Texture2D printScreenTexture;
	
	// LAST TOOL SELECTED
	private GameObject lastToolSelected;
	private bool isToolInDefaultPlace;
	
	// Stickers on the game
	List<GameObject> createdStickers;
	
	public List<GameObject> CreatedStickers{
		get { return createdStickers; }
		set { createdStickers = value; }
	}
	
	// Stickers over the car
	List<Transform> stickersOverCar;
	
	public List<Transform> StickersOverCar{
		get { return stickersOverCar; }
		set { stickersOverCar = value; }
	}
	
	// for dispose textures
	Texture2D savedCarBaseTex;
	Texture2D savedCarBasePatternTex;
	
	private void completionHandler( string error, object result )
	{
		if( error != null )
			Debug.LogError( error );
		else
		{
			Prime31.Utils.logObject(result);
			EtceteraAndroid.showAlert("Facebook", "Image Posted Successfully", "Ok");
		}
	}
	
	/// <summary>
	/// Facebook events are hooked only while this object is enabled, so a login finishing while it
	/// is disabled posts nothing.
	/// </summary>
	void OnEnable()
	{
		FacebookManager.sessionOpenedEvent +=LoginSuccessful;
		FacebookManager.reauthorizationSucceededEvent += ReauthorizeSuccessful;
	}
	
	void OnDisable()
	{
		FacebookManager.sessionOpenedEvent -= LoginSuccessful;
		FacebookManager.reauthorizationSucceededEvent -= ReauthorizeSuccessful;
	}
	
	void Start(){
		
		createdStickers = new List<GameObject>();
		stickersOverCar = new List<Transform>();
	}
	
	public override void Open()
	{
		// Referencia del coche para pintarlo
		carRef = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
		
		// Kept so ResetScene can put back the car's textures from when this scene opened.
		savedCarBaseTex = carRef.GTCarBase.texture as Texture2D;
		savedCarBasePatternTex = carRef.GTCarBasePattern.texture as Texture2D;
		
		// The whole scene is activated first, then only the first part is kept visible.
		gameObject.SetActiveRecursively(true);
		// desactive segunda parte
		secondRun.SetActiveRecursively( false );
		
		// find the showcase menu gameobject
		foreach(GameObject menu in GameObject.FindGameObjectsWithTag ("GUIMenu")){
			menu.SetActiveRecursively( false );
		}
		
		// deactivate options scroll bars
		foreach ( UVScrolling UVscroll in transform.GetComponentsInChildren<UVScrolling>())
			UVscroll.enabled = false;
		foreach ( ScrollObjects ScrollObjs in transform.GetComponentsInChildren<ScrollObjects>())
			ScrollObjs.enabled = false;
		
		
		// desactivo la camara movil hasta que venga el otro nivel
		GetComponent<BouncePosition>().enabled = false;
		
		// Referencia del coche para mover las ruedas
		carWheelsRef = FindObjectOfType(typeof(MoveCarWheels)) as MoveCarWheels;
		carWheelsRef.MoveWheels();
		
		// Camera depth -2 here, while the splash scene sets 0 on open.
		Camera.main.depth = -2;
		
		// Mostramos el coche al llegar a la pagina
		WaterDropsManager.Instance.BruteHideWaterDrops();
		Camera.main.GetComponent<FadeCamera>().StartFade();
	}
	
	public void NavigateShowcase(){
		
		// activate options scroll bars
		foreach ( UVScrolling UVscroll in transform.GetComponentsInChildren<UVScrolling>())
			UVscroll.enabled = true;
		foreach ( ScrollObjects ScrollObjs in transform.GetComponentsInChildren<ScrollObjects>())
			ScrollObjs.enabled = true;
		
		// find the showcase menu gameobject
		foreach(GameObject menu in GameObject.FindGameObjectsWithTag ("GUIMenu")){
			menu.SetActiveRecursively( false );
		}
		
		// deactivate stickers drag script
		foreach(GameObject sticker in GameObject.FindGameObjectsWithTag("Stickers")){
			sticker.GetComponent<DragObjects>().enabled = false;
		}
		
		// Al pasar de uno a otro desactviamos los stickes que esten por encima del coche (que no pueden mover mas)
		createdStickers.RemoveAll(sticker => sticker == null);
		foreach(GameObject sticker in createdStickers){
			// Stickers dropped over the car's sticker layer stay fixed with it; the others go back
			// to scrolling with the scene.
			if( carRef.GTStickerLayer.HitTest( Camera.main.WorldToScreenPoint( sticker.transform.position ) ) == true ){
				stickersOverCar.Add( sticker.transform );
			}else{
				sticker.GetComponent<ScrollObjects>().enabled = true;
			}
		}
		
		// rotamos todas las ruedas
		carWheelsRef.RotateWheels(-400);
		
		GetComponent<BouncePosition>().enabled = true;
		
		Painter.Instance.CanDraw = false;
		
		firstRun.SetActiveRecursively(false);
		secondRun.SetActiveRecursively(true);
	}
		
	// Seleccionamos tipo de brush
	// BRUSHES
	void SelectNormalTool(){
		
		// Palette entries are painted fully opaque whatever alpha they were stored with.
		Color col = colors[normalPainterColorId];
		col.a = 1;
		
		// Using normal painting tool
		Painter.Instance.InitializeNormalBrush((Texture2D)carRef.GTCarBase.texture, ref carRef.GTCarBase, col);
		
		// Draw in the pattern layer renderer
		Painter.PaintOnPatternLayer = true;
		Painter.PatternLayerTex = carRef.GTCarBasePattern;
	}
	
	void SelectPatternTool(){
		// draw solo sobre el coche
		if( selectedPatternId <= 8){
			// sobre el coche
			Painter.Instance.InitializeTextureBrush( patterns[selectedPatternId], false, ref carRef.GTCarBase, (Texture2D)carRef.GTCarBase.texture, true);
			Painter.PaintOnPatternLayer = true;
			Painter.PatternLayerTex = carRef.GTCarBasePattern;
		}else{
			// sobre el patron
			Painter.PaintOnPatternLayer = false;
			Painter.Instance.InitializeTextureBrush( patterns[selectedPatternId], false, ref carRef.GTCarBasePattern, (Texture2D)carRef.GTCarBasePattern.texture, false);
		}
	}
	
	void SelectStickerTool(){
		// Use paint over pattern layer
		Painter.PaintOnPatternLayer = false;
		
		// Paint the sticker
		Painter.Instance.InitializeTextureBrush( carSpray[selectedStickerId], false, ref carRef.GTCarBasePattern, (Texture2D)carRef.GTCarBasePattern.texture, false);
	}
	
	
	// DESELECT TOOLS functions
	void SelectTool( GameObject tool ){
		// The previous tool is reactivated before sliding out so its coroutine can run.
		if( lastToolSelected != null ) { // Hide the last tool selected
			lastToolSelected.SetActiveRecursively( true );
			lastToolSelected.GetComponent<SimpleSlideAnimation>().SlideOut();
		}
		
		tool.GetComponent<SimpleSlideAnimation>().SlideIn();
		lastToolSelected = tool;
	}
	
	void HideSelectedTool(){
		if( lastToolSelected != null ) { // Hide the last tool selected
			lastToolSelected.SetActiveRecursively( true );
			lastToolSelected.GetComponent<SimpleSlideAnimation>().SlideOut();
		}
	}
	
	// DRAW
	void DeselectTool(){
		Debug.Log("Deselect Tool");
		Painter.Instance.CanDraw = false;
		isToolInDefaultPlace = false;
		StartCoroutine( GoesDefaultPlace() );
	}
	
	IEnumerator GoesDefaultPlace(){
		float time = 0;
		// The tool slides back to the SimpleSlideAnimation target position over about a quarter
		// second, then is snapped there.
		Vector3 targetPos = lastToolSelected.GetComponent<SimpleSlideAnimation>().TargetPosition;
		while(time < 0.25f){
			time += Time.deltaTime;
			// The lerp factor reaches about 0.5 by the end, so the final snap is what lands it
			// exactly.
			lastToolSelected.transform.localPosition = Vector3.Lerp( lastToolSelected.transform.localPosition, targetPos, time * 2 );
			yield return null;
		}
		isToolInDefaultPlace = true;
		lastToolSelected.transform.localPosition = targetPos;
	}
	
	// STICKER Edition
	public GameObject TextInputObj;
	GameObject clonedTextInput;
	
	void OpenTextEditing(){
		
		clonedTextInput = (GameObject)Instantiate( TextInputObj );
		tk2dUITextInput _TextInputScript = clonedTextInput.GetComponent<tk2dUITextInput>();
		_TextInputScript.inputLabel.color = new Color( Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f), 1f );
		_TextInputScript.SetFocus();
	}
	

	int normalPainterColorId;
	
	public void OpenPaintMenu(){
		Painter.Instance.DrawIdle = false;
		if( paintScrollable.active  ){
			paintScrollable.SetActiveRecursively( false );
		}else{
			paintScrollable.SetActiveRecursively( true );
		}
	}
	
	public void SelectPaint(tk2dUIItem sender){
		// Draw enabled again
		Painter.Instance.DrawIdle = true;
		
		// hiding the current tool
		SelectTool( NormalPainterTool );
		// Item names in the menus are the array indexes they select, so a non-numeric name throws
		// here.
		normalPainterColorId = int.Parse(sender.name);
		
		// hide the popup and active the first option
		paintScrollable.SetActiveRecursively( false );
	}
	
	int selectedPatternId;
	
	public void OpenPatternMenu(){
		Painter.Instance.DrawIdle = false;
		if( patternScrollable.active  ){
			patternScrollable.SetActiveRecursively( false );
		}else{
			patternScrollable.SetActiveRecursively( true );
		}
	}
	
	public void SelectPattern( tk2dUIItem sender ){
		// Draw enabled again
		Painter.Instance.DrawIdle = true;
		
		// hiding the current tool
		SelectTool( PatternPainterTool );
		selectedPatternId = int.Parse(sender.name);
		
		// hide the popup and active the first option
		patternScrollable.SetActiveRecursively( false );
	}
	
	int selectedStickerId;
	
	public void OpenCarStickersMenu(){
		Painter.Instance.DrawIdle = false;
		if( carSprayScrollable.active  ){
			carSprayScrollable.SetActiveRecursively( false );
		}else{
			carSprayScrollable.SetActiveRecursively( true );
		}
	}
	
	public void SelectCarStickers( tk2dUIItem sender ){
		// Draw enabled again
		Painter.Instance.DrawIdle = true;
		
		// hiding the current tool
		SelectTool( StickerPainterTool );
		selectedStickerId = int.Parse(sender.name);
		
		// hide the popup and active the first option
		carSprayScrollable.SetActiveRecursively( false );
	}
	
	public void OpenStickersMenu(){
		Painter.Instance.DrawIdle = false;
		if( stickersScrollable.active  ){
			stickersScrollable.SetActiveRecursively( false );
		}else{
			stickersScrollable.SetActiveRecursively( true );
		}
	}
	
	public void SelectStickers( tk2dUIItem sender ){
		// Draw enabled again
		Painter.Instance.DrawIdle = true;
		
		// Instantiate sticker
		GameObject sticker;
		// New stickers appear at the world origin with their scrolling off until the showcase
		// part.
		sticker = (GameObject)Instantiate( stickers[int.Parse(sender.name)], Vector3.zero, Quaternion.identity);
		
		// Desctiva el movimiento que pueda tener
		sticker.GetComponent<ScrollObjects>().enabled = false;
		
		// hide the popup and active the first option
		stickersScrollable.SetActiveRecursively( false );
		
		// Add to list
		createdStickers.Add( sticker );
	}
	
	string defaultWheelsName = "wheel_";
	
	public void OpenWheelsMenu(){
		Painter.Instance.DrawIdle = false;
		
		if( wheelsScrollable.active  ){
			wheelsScrollable.SetActiveRecursively( false );
		}else{
			wheelsScrollable.SetActiveRecursively( true );
		}
	}
	
	public void SelectWheels( tk2dUIItem sender ){
		
		// Draw enabled again
		Painter.Instance.DrawIdle = true;
		
		// Get the wheels id
		int selectedWheelsId = int.Parse(sender.name) + 1;
		
		// Change all wheels
		for(int i = 0; i < carWheelsRef.transform.childCount; i++){
			
			// Change the wheels
			carWheelsRef.transform.GetChild(i).GetComponent<tk2dSprite>().SetSprite( selectedWheelsId < 10 ? (defaultWheelsName + "0" + selectedWheelsId) : (defaultWheelsName + selectedWheelsId ) );
		}
		
		// hide the popup and active the first option
		wheelsScrollable.SetActiveRecursively( false );
	}
	
	// SCENE DISPOSE
	void ResetScene(){
		
		for(int i = 0; i < createdStickers.Count; i++){
			Destroy( createdStickers[i] );
		}
		
		// Restores the textures captured in Open so the next visit starts unpainted.
		carRef.GTCarBase.texture = savedCarBaseTex;
		carRef.GTCarBasePattern.texture = savedCarBasePatternTex;
	}
	
	// Send mode function
	private 
	
	void SendEmail(){
		
		sendStatus = 1;
		
		StartCoroutine(PrintScreen());
		
	}
	
	void SaveSD(){
		
		sendStatus = 0;
		
		StartCoroutine(PrintScreen());
		
	}
	
	void GoHome(){
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Hides the listed objects, grabs the frame, restores them, writes a PNG and then acts on
	/// sendStatus.
	/// </summary>
	IEnumerator PrintScreen(){
		
		/*0	Image saved
		//1	Share via email
		//2	Share via Facebook*/
		
		for(int i = 0; i < ObjectsDeactiveWhenPrinting.Length; i++){
			ObjectsDeactiveWhenPrinting[i].SetActiveRecursively( false );
		}
		
		// ReadPixels must run after rendering finishes, and the hidden objects must stay off until
		// the read is done.
		yield return new WaitForEndOfFrame();
			printScreenTexture = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
			printScreenTexture.ReadPixels( new Rect( 0f, 0, Screen.width, Screen.height), 0, 0 );
			printScreenTexture.Apply();
		
		for(int i = 0; i < ObjectsDeactiveWhenPrinting.Length; i++){
			ObjectsDeactiveWhenPrinting[i].SetActiveRecursively( true );
		}
		
		// save the screen shot to a a file
		byte[] imgBytes = printScreenTexture.EncodeToPNG();
		Destroy(printScreenTexture);
		System.Guid uniqueId = System.Guid.NewGuid();
		
		if( !System.IO.Directory.Exists("/sdcard/dorraLin.com/") ){
			System.IO.Directory.CreateDirectory("/sdcard/dorraLin.com/");
		}
		
		// The file name is the first block of a new GUID, eight hex characters, so each capture
		// gets its own file.
		string pathSaveImg = System.IO.Path.Combine("/sdcard/dorraLin.com/", uniqueId.ToString().Split('-')[0] + ".png");
		
		System.IO.File.WriteAllBytes( pathSaveImg, imgBytes);
		
		
		// sendStatus is set by SaveSD (0), SendEmail (1) or SendPost (2) just before this
		// coroutine starts.
		switch( sendStatus ){
			case 0:
				// save in sd
				
				string message = "Image successfully saved at " + pathSaveImg;
			
				EtceteraAndroid.showAlert("Image saved", message, "Ok");
				break;
			case 1:
				// email
				EtceteraAndroid.showEmailComposer("yourname@example.com", DorraLinManager.sGameName, "I thought you would like this " + DorraLinManager.sGameName + " game by dorraLin.com: " + DorraLinManager.sGameURL, true, pathSaveImg);
				break;
			case 2:
				// Publish the image over Facebook
				byte[] bytes = System.IO.File.ReadAllBytes( pathSaveImg );
				
				// then post
				Facebook.instance.postImage( bytes, "I thought you would like this " + DorraLinManager.sGameName + " game by dorraLin.com: " + DorraLinManager.sGameURL, completionHandler );
				
				break;
		}
		
	}
	
	/// <summary>
	/// Posting needs a valid session plus both email and publish_actions; any missing step goes
	/// through login first.
	/// </summary>
	public void PostFacebook(){
		
		FacebookAndroid.init( true );
		var isLoggedIn = FacebookAndroid.isSessionValid();
		
		// facebook login
		if (!isLoggedIn){
			Login();
		}else{
			var permissions = CheckPermissions();
			if (!permissions){
				Login();
			}else{
				LoginSuccessful();
			}
		}
		
	}
	
	// Login to Facebook
	public void Login(){
		
		string[] readPermissions = new string[1]{ "email" };
		
		FacebookAndroid.loginWithReadPermissions( readPermissions );
		
	}
	
	// Login to Facebook success
	public void LoginSuccessful(){
		
		var permissions = CheckPermissions();
		if (!permissions){
			string[] permissionsSets =  new string[1];
			permissionsSets[0] = "publish_actions";
			// Asks for publish rights only after login; success comes back through
			// reauthorizationSucceededEvent.
			FacebookAndroid.reauthorizeWithPublishPermissions( permissionsSets, FacebookSessionDefaultAudience.EVERYONE );
		}else{
			ReauthorizeSuccessful();
		}	
	}
	
	// Have we allow all the permissions
	public bool CheckPermissions(){
		
		bool hasPermissions = false;
		int counter = 0;
		
		var permissions = FacebookAndroid.getSessionPermissions();
		foreach( string permission in permissions ){
			// Counts only the two needed permissions; both must be present for the count to reach
			// 2.
			if( permission == "email" || permission == "publish_actions" ) counter ++;
		}
		
		// If all the permissions are accepted
		if(counter >= 2) hasPermissions = true;
		
		return hasPermissions;
	}
	
	public void ReauthorizeSuccessful(){
		
		// Mandar el mensaje
		SendPost();
	}
	
	private void SendPost(){
		
		sendStatus = 2;
		
		StartCoroutine(PrintScreen());
	}
}
