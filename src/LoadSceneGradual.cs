/*
 * Activates each listed object and all of its children once, when the component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadSceneGradual : MonoBehaviour
{
	public GameObject[] LoadList;
	
	public virtual void Start()
	{
		for (int i = 0; i < LoadList.Length; i++)
		{
			GameObject g = LoadList[i];
			g.SetActiveRecursively(true);
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
