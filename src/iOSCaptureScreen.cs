/*
 * Takes a screenshot with the CHButtons GUI hidden, spread over frames. CaptureScreenShot disables
 * APButtons and flags a capture. The next LateUpdate captures to path, and the LateUpdate after it
 * turns the buttons back on.
 */
using UnityEngine;

[System.Serializable]
public class iOSCaptureScreen : MonoBehaviour {
	public GUIStyle CapButtonStyle;
	
	public bool isCapturing;
	public bool redrawUI;
	public string path = string.Empty;
	
	public virtual void LateUpdate () {
		if( isCapturing){
			Application.CaptureScreenshot (path);
			isCapturing = false;
			redrawUI = true;
		}else{
			if( redrawUI ){
				APButtons CHButtonsObj = GetCHButtons().gameObject.GetComponent<APButtons>();
				CHButtonsObj.enabled = true;
				redrawUI = false;
			}
		}
	}
	
	public virtual void  CaptureScreenShot ( object filepath ) {
		 APButtons CHButtonsObj = GetCHButtons().gameObject.GetComponent<APButtons>();
      	 CHButtonsObj.enabled = false;
		path = (string)filepath;
		isCapturing = true;
	}
	
	
	public virtual GameObject GetCHButtons(){
		// Prefers the cloned instance and falls back to the scene object.
		return GameObject.Find("CHButtons(Clone)") != null ? GameObject.Find("CHButtons(Clone)") : GameObject.Find("CHButtons");
	}
	
	public virtual void Main () {
	}
}
