/*
 * On Awake, records itself as Instance and starts a coroutine that waits two seconds, then loads
 * the scene at build index 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LoadScene : MonoBehaviour {

	void Awake()
	{
		instance = this;
		StartCoroutine(loadLevelAsync()); // load scene
	}

	static LoadScene instance = null;

	public static LoadScene Instance
	{
		get
		{
			return instance;
		}
	}

	IEnumerator loadLevelAsync()
	{
		yield return new WaitForSeconds (2.0f);

		Application.LoadLevel (1);
	}

}
