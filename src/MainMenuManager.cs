/*
 * Drives the main menu scene. Awake registers the first instance as the static singleton and
 * spawns the cross-promotion and ad prefabs; outside the editor it also starts ad setup and a
 * banner load. Start finds the volume icons, applies the static music flag, requests the
 * cross-promotion list and may show the daily presents panel. When the subscribed delegate
 * delivers a promoted game, a coroutine waits two seconds, shows its image in a popup and enables
 * the ad hit areas; callAd and closeAd turn them off again. The public methods open links, start
 * sharing or advance to the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MainMenuManager : BaseScene 
{
	/// <summary>
	/// Set only by the first Awake; later instances leave it unchanged, so Instance keeps returning
	/// the first menu.
	/// </summary>
	private static MainMenuManager instance;
	
	/// <summary>
	/// Static, so the music choice outlives this object; Start reads it to pick the icon and start
	/// or stop playback.
	/// </summary>
	public static bool IsMusicOn = true;
	public AudioSource MusicAudioSource;
	
	private GameObject volumeOnObj;
	private GameObject volumeOffObj;
		
	public GameObject topCoinBox;
	
	public GameObject firstMenu;
	public GameObject secondMenu;
	
	[SerializeField] private GameObject CrossAds = null;
	[SerializeField] private GameObject popUpGameObject = null;	
	
	private CrossAdsManager.GameData gameData;
	/// <summary>
	/// Link of the latest promoted game, set on each delegate callback and opened by callAd.
	/// </summary>
	private string gameLink;
	
	public GameObject StartAppPrefab;
	private ManageStartApp manageStartApp;
	private DayliPresentsStoreManager dayliPresentsRef;
	
	public static MainMenuManager Instance
	{
		get { return instance; }
	}
		
	
	void OnEnable() 
	{
		// Subscribed only while enabled, and removed in OnDisable, so the static delegate stops
		// calling a disabled menu.
		CrossAdsManager.SuccessGetImageDelegate += HandleReceiveSuccess;
	}
	
	void OnDisable() 
	{
		CrossAdsManager.SuccessGetImageDelegate -= HandleReceiveSuccess;
	}
	
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		
		// Spawns the prefab only when Find returns no object named CrossAds and a prefab is
		// assigned.
		if (GameObject.Find("CrossAds") == false) {
			if (CrossAds != null) {
				Instantiate(CrossAds);
			}
		}
		
		
		// The clone is found by name below, so that lookup relies on Unity's "(Clone)" suffix on
		// instantiated objects.
		Instantiate(StartAppPrefab);
		
		// In the editor the clone is created but ad setup is skipped.
		if (!Application.isEditor)
        {
            if (manageStartApp == null)
            {
                manageStartApp = GameObject.Find("StartAppPrefab(Clone)").GetComponent<ManageStartApp>();
            }

            manageStartApp.ManagedInitAds();
            manageStartApp.ManagedLoadNextBannerAdProvider(1);
        }
	}
	
	private void Start()
	{
		volumeOnObj = GameObject.Find("VolumeOn");
		volumeOffObj = GameObject.Find("VolumeOff");
		
		if (IsMusicOn)
		{
			TurnOnMusic();
		}
		else
		{
			TurnOffMusic();
		}
		
		ShowCrossPromotion();
		
        dayliPresentsRef = FindObjectOfType(typeof(DayliPresentsStoreManager)) as DayliPresentsStoreManager;   
        // The panel holds its own needToShow flag; the menu only calls Show when that flag is set.
        if (dayliPresentsRef.needToShow)
        {
            dayliPresentsRef.Show();
        }
	}
	
	void ShowCrossPromotion() {
		
		bool isAmazonStore = false;

        CrossAdsManager.InitJson("http://crossads.example:3000/games.json", DorraLinManager.sGameName, isAmazonStore);
	}
	
	/// <summary>
	/// Resets the menu to its first page: coin box and second menu hidden, camera depth reset, and
	/// any car or wheel objects left in the scene destroyed.
	/// </summary>
	public override void Open()
	{
		base.Open();
		
		topCoinBox.SetActive(false);
		
		secondMenu.SetActiveRecursively(false);
		
		Camera.main.depth = 0f;
		
		CharacterManager CM = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
		if (CM != null) Destroy(CM.gameObject);
		
		MoveCarWheels MC = FindObjectOfType(typeof(MoveCarWheels)) as MoveCarWheels;
		if (MC != null) Destroy(MC.gameObject);
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	private void HandleReceiveSuccess(CrossAdsManager.GameData data) 
	{ 
		Debug.Log("Handle");
		if (data == null) {
			return;
		}
		
		// Stored before the coroutine starts, so callAd has a link during the two-second wait.
		gameLink = data.Link;
		
		StartCoroutine(ShowGraphic(data));
		
	}
	
	IEnumerator ShowGraphic(CrossAdsManager.GameData data)
	{ 
		gameLink = data.Link;
		
		yield return new WaitForSeconds(2.0f);
		
		// The popup parent is activated before HandleGraphic runs, because GameObject.Find only
		// returns active objects.
		popUpGameObject.transform.parent.gameObject.SetActive(true);
		
		popUpGameObject.renderer.material.SetTexture("_MainTex", data.Image);
		
		HandleGraphic(true);
	}
	
	/// <summary>
	/// After the same delay, shows a yes/no dialog and opens the link only on yes; nothing appears
	/// when the game has no name.
	/// </summary>
	IEnumerator ShowMessage(CrossAdsManager.GameData data)
	{ 
		gameLink = data.Link;
		
		yield return new WaitForSeconds(2.0f);
		
		Debug.Log(data.Name + ", \"FREE for limited time!\nTry it? " + data.Link);
		
		if (data.Name != null) {
			DialogManager.Instance.SetLabel("YES", "NO", "CLOSE");		
			DialogManager.Instance.ShowSelectDialog(data.Name, "FREE for limited time!\nTry it?", (result) => {
	            if (result) {
					Application.OpenURL(data.Link);	
	            }
	        });
		}
	}
	
	/// <summary>
	/// Hides the ad parts but, unlike closeAd, leaves the popup parent active.
	/// </summary>
	void callAd() {
		Application.OpenURL(gameLink);	
		
		HandleGraphic(false);
	}
	
	void closeAd() {
		// Must run before the parent is deactivated, or the name lookups in HandleGraphic would
		// find nothing.
		HandleGraphic(false);
		
		popUpGameObject.transform.parent.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Renderer and collider are toggled together, so hidden ad parts also stop receiving taps.
	/// </summary>
	private void HandleGraphic(bool isOn) 
	{
		GameObject adObj = GameObject.Find("Ad");
		GameObject closeObj = GameObject.Find("closeAd");
		GameObject maskObj = GameObject.Find("mask1");	
		
		maskObj.transform.renderer.enabled = isOn;
		maskObj.transform.collider.enabled = isOn;
		
		closeObj.transform.renderer.enabled = isOn;
		closeObj.transform.collider.enabled = isOn;
		
		adObj.transform.renderer.enabled = isOn;
		adObj.transform.collider.enabled = isOn;
	}
	
	
	private void TurnOnMusic()
	{
		// The icon for the opposite action shows: while music plays, VolumeOff is visible.
		this.volumeOnObj.SetActiveRecursively(false);
		this.volumeOffObj.SetActiveRecursively(true);
		
		IsMusicOn = true;
		
		this.MusicAudioSource.Play();
	}
	
	private void TurnOffMusic()
	{
		this.volumeOffObj.SetActiveRecursively(false);
		this.volumeOnObj.SetActiveRecursively(true);
		
		IsMusicOn = false;
		
		this.MusicAudioSource.Stop();
	}
	
	private void OpenSecondMenu()
	{
        dayliPresentsRef.Hide();
        
		firstMenu.SetActiveRecursively(false);
		secondMenu.SetActiveRecursively(true);
		
		this.topCoinBox.SetActive(true);
		
		// Requests the list again, so another promotion popup may follow.
		ShowCrossPromotion();
	}
	
	public void Twitte()
	{
		string twitText = "WOW! My " + DorraLinManager.sGameName + ".Check ";
		string hashTag_Params = "&hashtags=" + DorraLinManager.sStore + ",BMXWash,app"; 
		
		// Only the message text is escaped; the hashtag list is appended raw, so its entries must
		// already be URL-safe.
		string tweetURL = DorraLinManager.sTweetURL + WWW.EscapeURL(twitText) + hashTag_Params;
		
		Application.OpenURL(tweetURL);
	}
	
	public void Rate()
	{
		Application.OpenURL(DorraLinManager.sGameURL);
	}
	
	public void Mail()
	{
        EtceteraAndroid.showEmailComposer("yourname@example.com", DorraLinManager.sGameName, "I thought you would like this " + DorraLinManager.sGameName + " game by dorraLin.com: " + DorraLinManager.sGameURL, true);
	}		
	
	private void DorraLinWebsite(tk2dUIItem sender)
	{
		Application.OpenURL(DorraLinManager.dorraLinYouTube);
	}
	
	public void NavigateNextScene()
	{
		DayliRewardStoreManager dayliRewardRef = FindObjectOfType(typeof(DayliRewardStoreManager)) as DayliRewardStoreManager;
		// Navigation is blocked while the daily reward panel is showing; otherwise every
		// StoreManager is hidden before the scene changes.
		if (dayliRewardRef.IsShowing) return;
		
		
		StoreManager[] storeArray = (FindObjectsOfType(typeof(StoreManager)) as StoreManager[]);
		for (int nCount = 0; nCount < storeArray.Length; nCount ++)
		{
			storeArray[nCount].Hide();
		}
						
		topCoinBox.SetActive(false);
						
		SceneManager.Instance.NextScene();
	}
	
    public void FacebookPost()
    {
        Application.OpenURL("https://www.facebook.com/DorraLinCom");
    }
}
