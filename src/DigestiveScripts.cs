/*
 * Keeps a static array of the system and male objects set in the Inspector, so static methods can
 * show, hide or list them as a group. Start fills the array, so GameObjects stays null until Start
 * has run.
 */
using System;
using UnityEngine;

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
		GameObjects = new GameObject[2];
		GameObjects[0] = systemObject;
		GameObjects[1] = maleObject;
	}

	public virtual void Update()
	{
	}

	public static void showAllGameObjects()
	{
		for (int i = 0; i < GameObjects.Length; i++)
		{
			GameObject gameObject = GameObjects[i];
			// Turns each object and all of its children on or off.
			gameObject.SetActiveRecursively(true);
		}
	}

	public static void hideAllGameObjects()
	{
		for (int i = 0; i < GameObjects.Length; i++)
		{
			GameObject gameObject = GameObjects[i];
			gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Writes one name a line: each listed object, then everything under it, shown or hidden.
	/// </summary>
	public static void listAllObjectsToFile(string filePath)
	{
		// Creates the file at filePath, or overwrites a file already there.
		System.IO.StreamWriter file = new System.IO.StreamWriter(filePath);
		for (int i = 0; i < GameObjects.Length; i++)
		{
			Transform[] tree = GameObjects[i].GetComponentsInChildren<Transform>(true);
			for (int j = 0; j < tree.Length; j++)
			{
				file.WriteLine(tree[j].name);
			}
		}
		file.Close();
	}

	public virtual void Main()
	{
	}
}
