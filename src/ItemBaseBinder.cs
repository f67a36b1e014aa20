/*
 * Base for store tiles, holding the StoreManager that subclasses call back into.
 */
using UnityEngine;

public class ItemBaseBinder : MonoBehaviour
{
	[SerializeField]
	protected StoreManager storeManager;
	protected Transform ownTransform;
	
	public StoreManager StoreManagerRef {
		get {	return storeManager;	}
		set {	storeManager = value;	}
	}
	
	
}
