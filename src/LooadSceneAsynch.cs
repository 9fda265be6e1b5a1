/*
 * Starts an asynchronous load of the scene named in GlobalVars when it starts; names of three
 * characters or fewer are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class LooadSceneAsynch : MonoBehaviour
{
	
	public virtual void Start()
	{
		string sceneName = GlobalVars.nextSceneToLoad;
		if (sceneName.Length > 3)
		{
			Application.LoadLevelAsync(sceneName);
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void LoadScene(string sceneName)
	{
		Application.LoadLevelAsync(sceneName);
	}
	
	public virtual void Main()
	{
	}
}
