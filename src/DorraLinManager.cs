/*
 * Handles the Escape (Android back) key and holds store and share links as statics. A first press
 * arms a window of DoubleClickBackButtonInterval seconds; a second press inside it raises
 * DoubleClickBackButton and asks through DialogManager whether to quit, while expiry of the window
 * raises SingleClickBackButton instead. Instance creates a new GameObject with this component on
 * first access if none is set.
 */
using UnityEngine;
using System;

public delegate void DorraLinManagerEvent ();

public class DorraLinManager: MonoBehaviour {
	
	//Singleton Instance
	private static DorraLinManager instance;

	//Event Handlers
	public event DorraLinManagerEvent SingleClickBackButton;
	public event DorraLinManagerEvent DoubleClickBackButton;

	private bool doubleClickBackButton = false;
	public float DoubleClickBackButtonInterval = .25f;
	
	public static string sGameName = "Bmx Bike Wash";
	public static string sGameURL;
	public static string sTweetURL;
	public static string sStore;
	public static string dorraLinYouTube = "https://www.youtube.com/channel/YOUR_CHANNEL_ID";
	
	// Get singleton instance
	public static DorraLinManager Instance {
		get {
			if (instance == null) {
				
				//Instantiate Object
				instance = new GameObject ("DorraLinManager").AddComponent<DorraLinManager> ();
			}
			return instance;
		}
	}

	// Use this for initialization
	void Start () {
		SetGameURL();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(doubleClickBackButton) {
				doubleClickBackButton = false;
				// Cancels the pending release so a double press does not also raise
				// SingleClickBackButton.
				CancelInvoke ("ReleaseDoubleClick");

				if (DoubleClickBackButton != null) {
					DoubleClickBackButton();
				}

				DialogManager.Instance.SetLabel("Yes", "No", "Cancel");

				DialogManager.Instance.ShowSelectDialog("Quit", "Are you sure you want to quit?", delegate(bool result) {
					if (result) {
						// Quits only when the dialog reports true.
						Application.Quit();
					}
				});
			} else {
				doubleClickBackButton = true;
				Invoke ("ReleaseDoubleClick", DoubleClickBackButtonInterval);
			}
		}
	}
	
	private void ReleaseDoubleClick() {	
		if (SingleClickBackButton != null) {
			SingleClickBackButton();
		}
		
		doubleClickBackButton = false;
	}
	
	/// <summary>
	/// Called from Start, so these statics stay unset until this component first starts; the tweet
	/// link embeds the store link as its url parameter.
	/// </summary>
	private void SetGameURL () {
		sGameURL = "https://play.google.com/store/apps/details?id=com.example.android.washgame";
		sStore = "PlayStore";
		sTweetURL = "https://twitter.com/intent/tweet?url=" + sGameURL + "&text=";
	}
	
	private void ExitGame () {
		ManageStartApp manageStartAppRef = GameObject.Find ("StartAppPrefab(Clone)").GetComponent<ManageStartApp> ();
		manageStartAppRef.ManagedShowAdAndExit ();
	}
}
