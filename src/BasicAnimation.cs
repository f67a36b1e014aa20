/*
 * Runs per-frame tweens from a lazily created singleton that calls Update on each DataAnim in its
 * list every frame. Scale starts a scale tween on a transform, and finished entries remove
 * themselves from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicAnimation : MonoBehaviour
{
	private static BasicAnimation instance = null;

	public static BasicAnimation Instance {
		get {
			if(instance == null)
			{
				instance = new GameObject("-BasicAnimation").AddComponent<BasicAnimation>();
				instance.allAnimations = new List<DataAnim>();
			}

			return instance;
		}
	}

	private List<DataAnim> allAnimations;

	public List<DataAnim> AllAnimations {
		get {
			return allAnimations;
		}
	}

	private void Awake ()
	{
		if(instance == null)
		{
			instance = this;
			allAnimations = new List<DataAnim>();
		}
	}

	private void Update ()
	{
		for(int i = 0; i < allAnimations.Count; ++i)
		{
			allAnimations[i].Update();
		}
	}

	/// <summary>
	/// Only one tween per transform is kept: a running one is dropped and its callback never runs.
	/// Here cameback defaults to true, unlike in DataAnim.
	/// </summary>
	public void Scale (Transform obj, Vector3 targetScale, float speed, AnimationCallback callback, bool cameback = true)
	{
		DataAnim dataAnimRef = allAnimations.Find(delegate(DataAnim animData) {
			if (animData.obj == obj)
			{
				return true;
			}
			
			return false;
		});
		
		if(dataAnimRef != null)
		{
			allAnimations.Remove (dataAnimRef);
		}
		
		this.allAnimations.Add(new ScaleAnim (obj, speed, targetScale, callback, cameback) );

	}


}
