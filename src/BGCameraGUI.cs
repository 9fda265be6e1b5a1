/*
 * Draws one empty box in BGStyle over the whole screen on every GUI pass.
 */
using UnityEngine;

[System.Serializable]
public class BGCameraGUI : MonoBehaviour{
	
	public GUIStyle BGStyle;
	
	public virtual void  Start (){}
	
	public virtual void  Update (){}
	
	public virtual void  OnGUI (){
		GUI.Box (new Rect (0, 0, Screen.width, Screen.height), "", BGStyle);
	}
}
