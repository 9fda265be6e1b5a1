/*
 * Cycles the loading indicator's texture through pictureArray and draws the shared LoadingText
 * label just below it; other scripts change the text through the static field.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingImageAnimated : MonoBehaviour
{
	[NonSerialized]
	public static string LoadingText = "Loading";
	public Texture[] pictureArray;
	private Texture currentTexture;
	private int delay;
	private int count;
	public GUIStyle LoadingStyle;
	public GUIStyle LoadingStyleHD;
	private bool isIpadHD;
	
	public LoadingImageAnimated()
	{
		delay = 100;
	}
	
	public virtual void OnStart()
	{
		isIpadHD = getIsIpadHD();
	}
	
	public virtual void OnGUI()
	{
		// delay starts at 100, so the first frame change comes at 105; after each reset it
		// advances every fifth OnGUI call, wrapping count to 0 at pictureArray.Length.
		delay++;
		if (delay % 5 == 0)
		{
			count++;
			if (count == pictureArray.Length)
			{
				count = 0;
			}
			currentTexture = pictureArray[count];
			delay = 0;
		}
		GameObject LoadingObject = GameObject.Find("LoadingGUITexture");
		if (LoadingObject == null)
		{
			LoadingObject = GameObject.Find("LoadingGUITexture(Clone)");
		}
		LoadingObject.guiTexture.texture = currentTexture;
		GUIStyle style = LoadingStyle;
		if (isIpadHD)
		{
			style = LoadingStyleHD;
		}
		GUI.Label(new Rect(0, (Screen.height / 2) + LoadingObject.guiTexture.pixelInset.yMax + 5, Screen.width, 50), LoadingText, style);
	}
	
	public virtual bool getIsIpadHD()
	{
		return false;
	}
	
	public virtual void Main()
	{
	}
}
