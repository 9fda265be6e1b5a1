using UnityEngine;

[System.Serializable]
public class BodyGameObjectFactory : MonoBehaviour{
	
	//Store all Top Scripts for each Body System in Global Model.
	//When a level is told to load, find it's Body System and the corresponding Script
	//and turn on all children hidden;
	//
	//Added: We need each body system script to be named the exact name of the script
	//Added: We also need to have the script names and their containing game objects named exactly the same
	public string ScriptName;
	private bool hasLoaded;
	
	public virtual void  Start (){
		hasLoaded = false;
	}
	
	/// <summary>
	/// Loads the system on the first Update rather than in Start, and only once per instance.
	/// </summary>
	public virtual void  Update (){
		
		
		if(!hasLoaded)
		{
			Debug.Log(ScriptName);
			showBodyBySytem(ScriptName);
			hasLoaded = true;
		}
	}
	
	/////////////////////////////
	//This function defines how the levels load their objects
	//I did it this way because the Body System scripts define WAY TO
	//MANY variables to set in the editor, there are alot of globally
	//scoped gameobjects that I dont want to effect the inspector.
	//also there is data stored in memory that cannot be serialized currently
	public static void showBodyBySytem (string name){
		if(name == "DigestiveScripts")
			DigestiveScripts.showAllGameObjects();
	}
	
	//This function defines how the levels hide their objects
	public static void hideBodyBySytem (string name){
		if(name == "DigestiveScripts")
			DigestiveScripts.hideAllGameObjects();
	}
	
	public static Component getScriptForSystem (string name){
		
		// Always returns the DigestiveScripts component on "Cube", whatever name is passed.
		return GameObject.Find ("Cube").GetComponent (typeof (DigestiveScripts));
		
	}
}
