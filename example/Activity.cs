// The Android activity that hosts the player, played by the example: isPhone answers the `phone`
// setting, LoadScene is relayed to the player as the app's activity does, other calls are printed.
using System.Linq;
using UnityEngine;

public class Activity : AndroidJavaObject
{
	public bool phone;

	public override void Call(string methodName, params object[] args)
	{
		Debug.Log("activity: " + methodName + " " + string.Join(" ", args.Select(a => a.ToString())));
		if (methodName != "LoadScene")
			return;
		GameObject loader = GameObject.Find("LoadObjectAssetLoader");
		if (loader)
			loader.SendMessage("LoadSceneFromAndroid", args[0]);
		else if (GameObject.Find(Scenes.SceneLoadManager))
			GameObject.Find(Scenes.SceneLoadManager).SendMessage("LoadScene", args[0]);
	}

	public override T Call<T>(string methodName, params object[] args)
	{
		if (methodName == "isPhone")
			return (T)(object)(phone ? 1 : 0);
		Debug.Log("activity: " + methodName + " " + string.Join(" ", args.Select(a => a.ToString())));
		return default(T);
	}
}
