/*
 * Shows a device camera feed as the texture of this object's material at 0.4 alpha, with a button
 * that switches between the front and back cameras. Start first picks camera names in GetCameras,
 * then creates a screen-sized texture for each camera at 24 fps and plays the front one.
 * toggleCamera swaps which texture plays and is shown, and isFront tracks the current one.
 */
using UnityEngine;

[System.Serializable]
public class ARBG : MonoBehaviour{
	
	public WebCamTexture camTexture;
	
	public string frontCamName;
	public string backCamName;
	
	public WebCamTexture frontCameraTexture;
	public WebCamTexture backCameraTexture;
	
	public bool isFront = true;
	
	public GUIStyle toggleButtonStyle;
	
	
	public virtual void  Start (){
		
		GetCameras ();
		
		frontCameraTexture = new WebCamTexture(frontCamName, Screen.width, Screen.height, 24);
		backCameraTexture = new WebCamTexture(backCamName, Screen.width, Screen.height, 24);
		
		renderer.material.mainTexture = frontCameraTexture;
		float a = 0.4f;
		
		// Color is a struct and material.color a property, so the copy is changed and assigned
		// back to set the alpha.
		Color tempColor = renderer.material.color;
		tempColor.a = a;
		renderer.material.color = tempColor;
		
		frontCameraTexture.Play ();
	}
	
	public virtual void  OnGUI (){
		
		if(GUI.Button(new Rect(0, Screen.height - 50, 50,50), "Toggle Camera", toggleButtonStyle)){
			toggleCamera();
		}
		
	}
	
	public virtual void  GetCameras (){
		// A later device of the same kind overwrites an earlier name. A kind with no device keeps
		// whatever name the field already had.
		WebCamDevice[] camDevices = WebCamTexture.devices;
		
		for(int i = 0; i < camDevices.Length; i ++)
		{
			if( camDevices[i].isFrontFacing )
				frontCamName = camDevices[i].name;
			else
			if( !camDevices[i].isFrontFacing )
				backCamName = camDevices[i].name;
		}
		
	}
	
	public virtual void  toggleCamera (){
		// The new texture starts and is assigned before the old one stops. Flipping isFront
		// afterwards keeps it in step with what is shown.
		if( isFront )
		{
			backCameraTexture.Play ();
			renderer.material.mainTexture = backCameraTexture;
			frontCameraTexture.Stop();
		}
		else
		{
			frontCameraTexture.Play ();
			renderer.material.mainTexture = frontCameraTexture;			
			backCameraTexture.Stop();
		}
		isFront = !isFront;
	}
	
	public virtual void  Update (){}
}
