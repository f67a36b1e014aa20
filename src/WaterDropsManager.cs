using UnityEngine;

/// <summary>
/// The water drops on the vehicle: put on it hidden, shown after washing, shrunk away when dried.
/// </summary>
public class WaterDropsManager : MonoBehaviour
{
	private static WaterDropsManager instance = null;
	
	public static WaterDropsManager Instance {
		get {
			if(instance == null) {
				instance = new GameObject("-WaterDropsManager").AddComponent<WaterDropsManager>();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// The drops prefab that Initialize puts on the vehicle.
	/// </summary>
	public GameObject WaterDropsPrefab;
	/// <summary>
	/// The vehicle the drops sit on and go with.
	/// </summary>
	public Transform ParentObject;
	
	private GameObject waterDrops;
	private Vector3 dropsScale;
	
	private void Awake ()
	{
		if(instance == null) {
			instance = this;
		}
	}
	
	public void Initialize ()
	{
		waterDrops = (GameObject)Instantiate(WaterDropsPrefab);
		waterDrops.transform.parent = ParentObject;
		waterDrops.transform.localPosition = Vector3.zero;
		dropsScale = waterDrops.transform.localScale;
		waterDrops.SetActive(false);
	}
	
	public void ShowWaterDrops ()
	{
		waterDrops.transform.localScale = dropsScale;
		waterDrops.SetActive(true);
	}
	
	public void HideWaterDrops ()
	{
		BasicAnimation.Instance.Scale(waterDrops.transform, Vector3.zero, 10f, delegate {
			waterDrops.SetActive(false);
		}, false);
	}
	
	public void BruteHideWaterDrops ()
	{
		waterDrops.SetActive(false);
	}
}
