// Stand-in for UnityEngine (Unity 4): WWW and AssetBundle reading the asset server's replacement
// (files under Host.assetRoot, one asset name a line, # for a comment), and the Android bridge to the host activity.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A download from the asset server's replacement: its progress grows over ten frames.</summary>
	public class WWW
	{
		readonly string file;
		AssetBundle bundle;

		WWW(string url)
		{
			this.url = url;
			Uri uri = new Uri(url);
			file = Path.Combine(Host.assetRoot, uri.Host, uri.AbsolutePath.TrimStart('/'));
			Host.loading.Add(Advance);
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public float progress { get; private set; }
		public bool isDone { get { return progress >= 1; } }
		public AssetBundle assetBundle { get { return bundle; } }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		bool Advance()
		{
			progress = Math.Min(1, progress + 0.1f);
			if (!isDone)
				return false;
			if (File.Exists(file))
				bundle = new AssetBundle(File.ReadAllLines(file).Select(l => l.Trim()).Where(l => !l.StartsWith("#")).ToArray());
			else
				error = "404 Not Found";
			return true;
		}
	}

	public class AssetBundle : Object
	{
		readonly string[] assetNames;
		bool unloaded;

		internal AssetBundle(string[] assetNames)
		{
			this.assetNames = assetNames;
		}

		/// <summary>The named asset, a prefab that the host's registry builds, after a couple of frames.</summary>
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			Func<GameObject> build = null;
			bool found = !unloaded && assetNames.Contains(name) && Host.prefabs.TryGetValue(name, out build);
			return new AssetBundleRequest(found ? new GameObject(name, build) : null);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object asset)
		{
			this.asset = asset;
			Host.loading.Add(() => (isDone = (progress += 0.5f) >= 1));
		}

		public Object asset { get; private set; }
	}

	/// <summary>A Java object on the Android side; the host's activity overrides the calls.</summary>
	public class AndroidJavaObject
	{
		public virtual void Call(string methodName, params object[] args)
		{
		}

		public virtual ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		/// <summary>UnityPlayer.currentActivity is the host's activity.</summary>
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (FieldType)(object)Host.activity;
			return default(FieldType);
		}
	}
}
