/*
 * Shows a cross-promotion pop-up for another game. On start it passes a JSON URL, this game's name
 * and a store flag to CrossAdsManager, and listens for its image-success event while enabled. When
 * data arrives, it waits two seconds, activates the pop-up's parent, puts the received image on
 * the pop-up material and turns on three named scene objects. callAd opens the stored link and
 * closeAd hides the pop-up.
 */
using UnityEngine;
using System.Collections;

public class ExampleManager : MonoBehaviour
{
    [SerializeField]
    private bool isAmazonStore;
    [SerializeField]
    string url = "http://pelvotro.com:3000/games.json";
    [SerializeField]
    string currentGameName = "Game Name";

    [SerializeField]
    private GameObject CrossAds;
    [SerializeField]
    private GameObject popUpGameObject;

    CrossAdsManager.GameData gameData;
    /// <summary>
    /// Link of the most recently received game, which callAd opens.
    /// </summary>
    string gameLink;
    void OnEnable()
    {
        CrossAdsManager.SuccessGetImageDelegate += HandleReceiveSuccess;
    }
    void OnDisable()
    {
        CrossAdsManager.SuccessGetImageDelegate -= HandleReceiveSuccess;
    }
    void Awake()
    {
        // Instantiates only when a prefab is assigned and no object named exactly "CrossAds"
        // exists in the scene.
        if (!GameObject.Find("CrossAds") && CrossAds != null)
        {
            Instantiate(CrossAds);
        }
    }
	void Start()
	{
        CrossAdsManager.InitJson(url, currentGameName, isAmazonStore);
	}
    void HandleReceiveSuccess(CrossAdsManager.GameData data)
    {

        gameLink = data.Link;
        StartCoroutine(ShowGraphic(data));
    }
    IEnumerator ShowGraphic(CrossAdsManager.GameData data)
    {
        gameLink = data.Link;
        yield return new WaitForSeconds(2f);
        popUpGameObject.transform.parent.gameObject.SetActive(true);
        popUpGameObject.renderer.material.SetTexture("_MainTex", data.Image);
        HandleGraphic(true);
    }
    IEnumerator ShowMessage(CrossAdsManager.GameData data)
    {
        gameLink = data.Link;
        yield return new WaitForSeconds(2f);
        Debug.Log(data.Name + ", \"FREE for limited time!\nTry it? " + data.Link);
    }
    
    void callAd()
    {
        Application.OpenURL(gameLink);
        HandleGraphic(false);
    }
    void closeAd()
    {
        HandleGraphic(false);
        popUpGameObject.transform.parent.gameObject.SetActive(false);
    }
    void HandleGraphic(bool isOn)
    {
        // Objects are looked up by name on every call, so "mask1", "closeAd" and "Ad" must all
        // exist whenever the pop-up is shown or closed.
        GameObject.Find("mask1").transform.renderer.enabled = isOn;
        GameObject.Find("mask1").transform.collider.enabled = isOn;

        GameObject.Find("closeAd").transform.renderer.enabled = isOn;
        GameObject.Find("closeAd").transform.collider.enabled = isOn;

        GameObject.Find("Ad").transform.renderer.enabled = isOn;
        GameObject.Find("Ad").transform.collider.enabled = isOn;
    }
}
