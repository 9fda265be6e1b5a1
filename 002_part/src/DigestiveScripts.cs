using System;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class DigestiveScripts : MonoBehaviour
{
	[NonSerialized]
	public static GameObject[] GameObjects;

	public GameObject systemObject;

	public GameObject maleObject;

	public GameObject femaleObject;

	public virtual void Start()
	{
		// Only the system and male objects are listed; femaleObject is never shown or hidden.
		GameObjects = new GameObject[2];
		GameObjects[0] = systemObject;
		GameObjects[1] = maleObject;
	}

	public virtual void Update()
	{
	}

	public static void showAllGameObjects()
	{
		// Start must have run first, and every entry must be assigned, or these loops fail.
		for (int i = 0; i < Extensions.get_length((Array)GameObjects); i++)
		{
			GameObject gameObject = GameObjects[i];
			gameObject.SetActiveRecursively(true);
		}
	}

	public static void hideAllGameObjects()
	{
		for (int i = 0; i < Extensions.get_length((Array)GameObjects); i++)
		{
			GameObject gameObject = GameObjects[i];
			gameObject.SetActiveRecursively(false);
		}
	}

	public static void listAllObjectsToFile(string filePath)
	{
	}

	public virtual void Main()
	{
	}
}
