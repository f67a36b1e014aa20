/*
 * Fetches a JSON list of games, keeps the live entries not named like the current game, downloads
 * each entry's picture, and passes one GameData at a time to SuccessGetImageDelegate subscribers.
 * One persistent component, created lazily by Instance or adopted in Start, runs the coroutines.
 * InitJson starts the chain GetJson, HandleJson, InitImage, GetImages; once state is Completed,
 * later calls skip downloading and rotate through the cached list. The list, rotation index and
 * store flag are static and shared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;

public delegate void CrossAdsData(CrossAdsManager.GameData data);

public class CrossAdsManager : MonoBehaviour
{
    private enum JsonState { Idle, GettingData, Completed };

    /// <summary>
    /// Seconds of accumulated frame time each download may run before it is abandoned.
    /// </summary>
    private static float TIMEOUT = 15.0f;
    private static CrossAdsManager instance;
    public static event CrossAdsData SuccessGetImageDelegate;
    /// <summary>
    /// Creates the hidden persistent object on first access, so the static methods work without a
    /// scene object; the list is allocated here because Start has not run yet.
    /// </summary>
    public static CrossAdsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("CrossAdsManager").AddComponent<CrossAdsManager>();
                DontDestroyOnLoad(instance.gameObject);
                gameDataList = new List<GameData>();
            }
	
            return instance;
        }
    }
	
	JsonState state;


    static bool isAmazonStore;
    static int adCurrentData = 0;

    static int currentGameDataGot = 0;
    static List<GameData> gameDataList;
    public static List<GameData> GameDataList
    {
        get
        {
            return gameDataList;
        }
    }

    public class GameData
    {
        public string Name;
        public string Link;
        public Texture2D Image;
    }
    /// <summary>
    /// Adopts a scene-placed component only if none exists yet.
    /// </summary>
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            gameDataList = new List<GameData>();
        }
    }

    /// <summary>
    /// Advances the shared index before reading and wraps past the end, so with 3 entries
    /// successive calls return 1, 2, 0. With an empty list the read fails and null is returned.
    /// </summary>
    static GameData GetGameDataAd()
    {
        currentGameDataGot++;
        if (currentGameDataGot > gameDataList.Count - 1)
        {
            currentGameDataGot = 0;
        }
        GameData gameData;
        try
        {
            gameData = gameDataList[currentGameDataGot];
        }
        catch (System.Exception)
        {
            gameData = null;
        }
        return gameData;
    }

    public static void InitJson(string _jsonURL, string _completeGameName, bool _isAmazonStore)
    {
        isAmazonStore = _isAmazonStore;
        // While a download is running (GettingData) the call does nothing.
        if (Instance.state == JsonState.Idle)
        {
            Instance.StartCoroutine(Instance.GetJson(new WWW(_jsonURL), _completeGameName));
        }
		else if (Instance.state == JsonState.Completed)
		{
            GameData gameData = GetGameDataAd();
            if (gameData != null && SuccessGetImageDelegate != null)
            {
                SuccessGetImageDelegate(gameData);
            }

        }
    }

    IEnumerator GetJson(WWW _www, string _completeGameName)
    {
        state = JsonState.GettingData;
        float elapsedTime = 0.0f;
        while (!_www.isDone)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= TIMEOUT) break;
            yield return null;
        }

        // A timeout break or an error resets state to Idle so a later InitJson call can retry.
        if (!_www.isDone || !string.IsNullOrEmpty(_www.error))
        {
            Debug.LogWarning("Load Failed:" + _www.error);

            state = JsonState.Idle;

            yield break;
        }
        state = JsonState.Completed;

        HandleJson(_www.text, _completeGameName);
    }

    void HandleJson(string _json, string _completeGameName)
    {
        List<Dictionary<string, string>> adDictionaryList = new List<Dictionary<string, string>>();

        var N = JSON.Parse(_json);

        // Entries are read by index, so the JSON root is expected to be an array.
        for (int i = 0; i < N.Count; i++)
        {
            //only get the ads which are live
            if (!N[i]["name"].Value.Equals(_completeGameName) && N[i]["live"].AsInt == 1)
            {
                Dictionary<string, string> adDictionary = new Dictionary<string, string>();
                adDictionary.Add("Name", N[i]["name"].Value);
                adDictionary.Add("Link", N[i]["link"].Value);
                adDictionary.Add("Pic", N[i]["pic"].Value);
                adDictionaryList.Add(adDictionary);
            }
        }
        InitImage(adDictionaryList);
    }

    public static void InitImage(List<Dictionary<string, string>> _adDictionary)
    {
        Debug.Log("Init Image");
        Instance.StartCoroutine(Instance.GetImages(_adDictionary));
    }

    IEnumerator GetImages(List<Dictionary<string, string>> _adDictionary)
    {
        // A failed picture ends the whole loop, leaving state Idle and only the pictures loaded
        // before it in the list.
        adCurrentData = 0;
        gameDataList.Clear();
        while (adCurrentData < _adDictionary.Count)
        {
            state = JsonState.GettingData;

            float elapsedTime = 0.0f;
            WWW www = new WWW(_adDictionary[adCurrentData]["Pic"]);

            while (!www.isDone)
            {
                elapsedTime += Time.deltaTime;

                if (elapsedTime >= TIMEOUT) break;
                yield return null;
            }

            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Load Images Failed");

                state = JsonState.Idle;

                yield break;
            }
            state = JsonState.Completed;
            GameData gameData = new GameData();
            gameData.Name = _adDictionary[adCurrentData]["Name"];
            gameData.Image = www.texture;
            gameData.Link = _adDictionary[adCurrentData]["Link"]; 
            if (isAmazonStore)
            {
                // Builds the store link from the fixed prefix plus the text after the first '=' in
                // the original link, up to any second '='.
                gameData.Link = "http://www.amazon.com/gp/mas/dl/android/" + gameData.Link.Split('=')[1];
            }
            gameDataList.Add(gameData);
            adCurrentData++;
        }

        // After all pictures load, one entry is delivered; later InitJson calls deliver the next
        // ones.
        GameData gameDataAd = GetGameDataAd();
        if (gameDataAd != null && SuccessGetImageDelegate != null)
        {
                SuccessGetImageDelegate(gameDataAd);
        }
    }
}
