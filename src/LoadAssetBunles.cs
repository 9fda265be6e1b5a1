/*
 * Downloads asset bundles, instantiates a named prefab from each at a set scale, and drives a
 * shared loading indicator while it works. Start first launches the loading-texture and
 * default-button downloads without waiting. It then loads every entry of assetPaths in order,
 * reusing a bundle held in GlobalVars when its path matches. The arrays assetPaths, assetNames,
 * needCollisions and initialScales are read in parallel by the same index. When everything is in,
 * the indicator is hidden and SetSkin hands any male or female body it finds to CHBottomLogicOnly.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class LoadAssetBunles : MonoBehaviour
{
	public string assetPath = "http://www.mdhost.example/assetBundles/skeletalSystem.unity3d";
	/// <summary>
	/// Parallel with assetNames, needCollisions and initialScales: each must hold at least as many
	/// entries as this one, since Start indexes all four with the same counter.
	/// </summary>
	public string[] assetPaths;
	public string mainAssetName = "Skeleton_system";
	public string[] assetNames;
	/// <summary>
	/// A nonzero entry makes that load add mesh colliders across the scene, and zero skips it.
	/// </summary>
	public byte[] needCollisions;
	public Vector3[] initialScales;
	private Mesh mesh;
	private MeshRenderer medrender;
	private MeshCollider collider;
	private Material mat;
	private SkinnedMeshRenderer skinnedMesh;
	private Animation ani;
	private GameObject LoadingObject;
	
	public IEnumerator Start()
	{
		// Not yielded, so the loading texture and then the default buttons download alongside this
		// coroutine; the one-frame and 0.2-second waits give them time to appear before the
		// per-asset loop.
		StartCoroutine(DownloadLoading());
		yield return null;
		ShowLoading();
		StartCoroutine(DowloadDefaultObjects());
		yield return null;
		yield return new WaitForSeconds(0.2f);
		LoadingObject = GetLoadingObject();
		ShowLoading();
		for (int i = 0; i < assetPaths.Length; i += 1)
		{
			// The cached bundle in GlobalVars is only used when a LoadObject is present and the
			// cached path equals this entry; otherwise the asset is fetched, and each fetch is
			// awaited so assets load one after another.
			if (GameObject.Find("LoadObject"))
			{
				ShowLoading();
				AssetBundleRequest request = GlobalVars.assetRequest;
				AssetBundle cachedBundle = GlobalVars.cachedBundle;
				string path = GlobalVars.cachedPath;
				if (path == assetPaths[i] && request != null && cachedBundle != null)
				{
					print("FOund a cached package");
					ExtractPackage(request, cachedBundle, assetNames[i], needCollisions[i], initialScales[i]);
				}
				else
				{
					yield return StartCoroutine(DownloadAndCache(assetPaths[i], assetNames[i], needCollisions[i], initialScales[i]));
				}
			}
			else
			{
				yield return StartCoroutine(DownloadAndCache(assetPaths[i], assetNames[i], needCollisions[i], initialScales[i]));
			}
		}
		yield return null;
		HideLoading();
		// Runs after all bundles are instantiated so the body objects can be found by name.
		SetSkin();
	}
	
	public virtual void SetSkin()
	{
		print("Setting skin mesh");
		if (GameObject.Find("ROOT_human"))
		{
			print("found male, setting mesh in APButtons");
			CHBottomLogicOnly.MaleMesh = GameObject.Find("ROOT_human").gameObject;
			CHBottomLogicOnly.isMale = true;
		}
		// Checked after the male body, so when both exist the female mesh is also stored and
		// isMale ends false.
		if (GameObject.Find("female_Body"))
		{
			print("found female, setting mesh in APButtons");
			CHBottomLogicOnly.FemaleMesh = GameObject.Find("female_Body").gameObject;
			CHBottomLogicOnly.isMale = false;
		}
	}
	
	public virtual IEnumerator DownloadLoading()
	{
		yield return StartCoroutine(DownloadAndCache("http://cdn.example/health_assets/HCAssets/LoadingGUITexture05.unity3d", "LoadingGUITexture", 0, new Vector3(0, 0, 1)));
		ShowLoading();
	}
	
	public virtual IEnumerator DowloadDefaultObjects()
	{
		yield return StartCoroutine(DownloadAndCache("http://cdn.example/health_assets/HCAssets/CHButtons11.unity3d", "CHButtons", 0, new Vector3(1, 1, 1)));
	}
	
	public virtual IEnumerator DownloadAndCache(string myPath, string myName, byte needCollisions, Vector3 initialScale)
	{
		Debug.Log("Attempting to load:" + myPath);
		// Version 0 lets Unity serve a previously cached copy of this URL instead of downloading
		// it again.
		WWW www = WWW.LoadFromCacheOrDownload(myPath, 0);
		yield return www;
		GameObject LoadingObject = null;
		if (www.error != null)
		{
			Debug.Log(www.error);
		}
		else
		{
			LoadingObject = GetLoadingObject();
			while (!www.isDone)
			{
				Debug.Log("dd: " + www.url + " at : " + www.progress);
				if (LoadingObject != null)
				{
					LoadingImageAnimated.LoadingText = "Downloading " + www.progress + "%";
				}
				yield return new WaitForSeconds(0.1f);
			}
			Debug.Log("Downloaded/or loaded cache of the www asset bundle no errors");
			AssetBundle bundle = www.assetBundle;
			// The asset is requested by name and type, so myName must match a GameObject inside
			// the bundle.
			AssetBundleRequest request = bundle.LoadAsync(myName, typeof(GameObject));
			while (!request.isDone)
			{
				print("%: " + request.progress);
				if (LoadingObject != null)
				{
					// Progress runs from 0 to 1, so 0.456 becomes 45 after truncation.
					int pct = (int)(request.progress * 100);
					LoadingImageAnimated.LoadingText = "Loading " + pct + "%";
				}
				else
				{
					print("Can't set download text because ");
				}
				yield return new WaitForSeconds(0.1f);
			}
			LoadingObject = GetLoadingObject();
			if (LoadingObject != null)
			{
				LoadingImageAnimated.LoadingText = "Loading...";
			}
			GameObject obj = (GameObject)Instantiate(request.asset);
			obj.transform.localScale = initialScale;
			// False unloads the bundle's own data but leaves the instantiated object and its
			// loaded assets in place.
			bundle.Unload(false);
			// Colliders go on every mesh in the scene, not only on the object just created.
			if (needCollisions != 0)
			{
				addCollisionMeshToAllMeshes();
			}
			Debug.Log("Loaded the bundle asset no errors" + obj.name);
		}
	}
	
	public virtual void ExtractPackage(AssetBundleRequest request, AssetBundle bundle, string myName, byte needCollisions, Vector3 initialScale)
	{
		GameObject obj = (GameObject)Instantiate(request.asset);
		obj.transform.localScale = initialScale;
		bundle.Unload(false);
		if (needCollisions != 0)
		{
			addCollisionMeshToAllMeshes();
		}
		Debug.Log("Loaded the bundle asset no errors" + obj.name);
	}
	
	public virtual void addCollisionMeshToAllMeshes()
	{
		GameObject[] objs = (GameObject[])FindSceneObjectsOfType(typeof(GameObject));
		int count = 0;
		for (int i = 0; i < objs.Length; i++)
		{
			MeshFilter mf = (MeshFilter)objs[i].GetComponent(typeof(MeshFilter));
			if (mf != null)
			{
				count++;
			}
		}
		print("Found Meshes:" + count);
		for (int n = 0; n < objs.Length; n++)
		{
			MeshFilter mf = (MeshFilter)objs[n].GetComponent(typeof(MeshFilter));
			// Objects that already have a MeshCollider are skipped, so calling this after each
			// load does not add a second collider to the same object.
			if (mf != null && mf.mesh != null && objs[n].GetComponent(typeof(MeshCollider)) == null)
			{
				MeshCollider coll = (MeshCollider)objs[n].AddComponent(typeof(MeshCollider));
				coll.sharedMesh = mf.mesh;
			}
		}
	}
	
	public virtual Mesh[] getAllGameMeshes()
	{
		GameObject[] objs = (GameObject[])FindSceneObjectsOfType(typeof(GameObject));
		int count = 0;
		for (int i = 0; i < objs.Length; i++)
		{
			MeshFilter mf = (MeshFilter)objs[i].GetComponent(typeof(MeshFilter));
			if (mf != null)
			{
				count++;
			}
		}
		print("Found Meshes:" + count);
		// Counting first sizes the array exactly, and both passes walk the same objs snapshot, so
		// index stays below count.
		Mesh[] meshes = new Mesh[count];
		int index = 0;
		for (int n = 0; n < objs.Length; n++)
		{
			MeshFilter mf = (MeshFilter)objs[n].GetComponent(typeof(MeshFilter));
			if (mf != null)
			{
				meshes[index++] = mf.mesh;
			}
		}
		return meshes;
	}
	
	public virtual void ShowLoading()
	{
		LoadingObject = GetLoadingObject();
		print("got loading object:" + LoadingObject);
		if (LoadingObject != null)
		{
			LoadingObject.guiTexture.enabled = true;
			((LoadingImageAnimated)LoadingObject.GetComponent(typeof(LoadingImageAnimated))).enabled = true;
		}
	}
	
	public virtual GameObject GetLoadingObject()
	{
		// Instantiated copies carry the "(Clone)" suffix, so both the plain name and the
		// instantiated name are tried; the result is also stored in the field.
		LoadingObject = GameObject.Find("LoadingGUITexture");
		if (LoadingObject == null)
		{
			LoadingObject = GameObject.Find("LoadingGUITexture(Clone)");
		}
		return LoadingObject;
	}
	
	public virtual GameObject GetCHButtons()
	{
		return GameObject.Find("CHButtons(Clone)") != null ? GameObject.Find("CHButtons(Clone)") : GameObject.Find("CHButtons");
	}
	
	public virtual void HideLoading()
	{
		LoadingObject = GetLoadingObject();
		if (LoadingObject != null)
		{
			LoadingObject.guiTexture.enabled = false;
			((LoadingImageAnimated)LoadingObject.GetComponent(typeof(LoadingImageAnimated))).enabled = false;
		}
	}
	
	public virtual void Main()
	{
	}
}
