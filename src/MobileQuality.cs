/*
 * A scene component that switches between two display states. In one, the directional light and
 * the camera named "MainCamera" are off and the "postEffectsCam" camera clears to a solid color;
 * in the other, the light is back on and that camera clears only depth. It also collects materials
 * and meshes from scene objects and turns raw object names into readable labels. The camera and
 * light references are static, so every instance shares one cache, filled by name lookup on first
 * use. Name cleanup runs filterNameString, then AddSpacesForCamelCase, then fixCasing, which calls
 * setFirstLetterUpper.
 */
using System;
using UnityEngine;

[Serializable]
public class MobileQuality : MonoBehaviour
{
	public GUIStyle lightButtonStyle;
	public GUIStyle qualityButtonStyle;
	[NonSerialized]
	private static Camera _TopCamera;
	[NonSerialized]
	private static Camera _mainCamera;
	[NonSerialized]
	private static Camera _BgCamera;
	[NonSerialized]
	private static GameObject _BGObject;
	private bool _BGRenderingToggle;
	private bool _lightToggle;
	[NonSerialized]
	private static Light _light;
	private bool _qualityToggle;
	[NonSerialized]
	private static Material[] _materials;

	public MobileQuality()
	{
		_BGRenderingToggle = true;
		_lightToggle = true;
		_qualityToggle = true;
	}

	public virtual void Start()
	{
		Resources.UnloadUnusedAssets();
		SetQualityByDeviceType();
	}

	public virtual void SetQualityByDeviceType()
	{
	}

	public virtual void ExitUnity()
	{
		// The light goes off before the camera changes. The solid-color clear covers what the
		// disabled main camera would have drawn.
		TurnOffTheLights();
		if (!_TopCamera)
		{
			_TopCamera = (Camera)GameObject.Find("postEffectsCam").GetComponent(typeof(Camera));
		}
		_TopCamera.clearFlags = (CameraClearFlags.SolidColor);
		GameObject.Find("MainCamera").camera.enabled = false;
	}

	public virtual void EnterUnity()
	{
		TurnOnTheLights();
		if (!_TopCamera)
		{
			_TopCamera = (Camera)GameObject.Find("postEffectsCam").GetComponent(typeof(Camera));
		}
		_TopCamera.clearFlags = (CameraClearFlags.Depth);
		// While SelectHighlight.isIsolating is true, the main camera stays disabled, so
		// re-entering does not undo isolation.
		if (!(SelectHighlight.isIsolating))
		{
			GameObject.Find("MainCamera").camera.enabled = true;
		}
	}

	public virtual void ToggleLights()
	{
		if (!_light)
		{
			_light = (Light)GameObject.Find("DirectionalLight").GetComponent(typeof(Light));
		}
		if (_light)
		{
			// _lightToggle holds the light's active state. TurnOff and TurnOn keep that pairing.
			_light.gameObject.active = !_lightToggle;
			_lightToggle = !_lightToggle;
		}
	}

	public virtual void TurnOffTheLights()
	{
		if (!_light)
		{
			_light = (Light)GameObject.Find("DirectionalLight").GetComponent(typeof(Light));
		}
		if (_light)
		{
			_light.gameObject.active = false;
			_lightToggle = false;
		}
	}

	public virtual void TurnOnTheLights()
	{
		if (!_light)
		{
			GameObject o;
			o = GameObject.Find("DirectionalLight").gameObject;
			if (o)
				_light = (Light)o.GetComponent(typeof(Light));
		}
		if (_light)
		{
			_light.gameObject.active = true;
			_lightToggle = true;
		}
	}

	public virtual void ToggleMobileQuality()
	{
		print("setting quality to " + !_qualityToggle);
	}

	public virtual Material[] getAllGameMaterials()
	{
		GameObject[] go;
		// Two passes over the same objects: the first counts materials to size the array exactly,
		// and the second fills it. Both passes must skip "shaderPlane" identically, or j overruns
		// or leaves null slots. For example, renderers with 2 and 3 materials give an array of 5.
		go = (GameObject[])FindSceneObjectsOfType(typeof(GameObject));
		int num;
		num = 0;
		for (int i = 0; i < go.Length; i++)
		{
			if (go[i].name != ("shaderPlane"))
			{
				MeshRenderer mr;
				mr = (MeshRenderer)go[i].GetComponent(typeof(MeshRenderer));
				if (mr != null)
				{
					num += mr.materials.Length;
				}
			}
		}
		print("Found Materials:" + num);
		Material[] materials;
		materials = new Material[num];
		int j;
		j = 0;
		for (int i0 = 0; i0 < go.Length; i0++)
		{
			if (go[i0].name != ("shaderPlane"))
			{
				MeshRenderer mr0;
				mr0 = (MeshRenderer)go[i0].GetComponent(typeof(MeshRenderer));
				if (mr0 != null)
				{
					for (int mi = 0; mi < mr0.materials.Length; mi++)
					{
						materials[j] = mr0.materials[mi];
						j++;
					}
				}
			}
		}
		return materials;
	}

	public virtual Mesh[] getAllGameMeshes()
	{
		GameObject[] go;
		// Same count-then-fill pattern as for materials, one mesh per object with a MeshFilter,
		// with no name exclusion.
		go = (GameObject[])FindSceneObjectsOfType(typeof(GameObject));
		int num;
		num = 0;
		for (int i = 0; i < go.Length; i++)
		{
			MeshFilter mf;
			mf = (MeshFilter)go[i].GetComponent(typeof(MeshFilter));
			if (mf != null)
			{
				num++;
			}
		}
		print("Found Meshes:" + num);
		Mesh[] meshes;
		meshes = new Mesh[num];
		int j;
		j = 0;
		for (int i0 = 0; i0 < go.Length; i0++)
		{
			MeshFilter mf0;
			mf0 = (MeshFilter)go[i0].GetComponent(typeof(MeshFilter));
			if (mf0 != null)
			{
				meshes[j] = mf0.mesh;
				j++;
			}
		}
		return meshes;
	}

	public virtual void breadthFirstSearchForCustomGroup()
	{
	}

	public virtual bool isIOS()
	{
		return false;
	}

	public virtual bool isLowMemoryDevice()
	{
		return false;
	}

	public virtual bool isLowFPSDevice()
	{
		return false;
	}

	public virtual string filterNameString(string unfiltered)
	{
		string filtered;
		filtered = unfiltered;
		// Only the first "L_" match is used, and any text before it is dropped. "R_" is checked
		// only when no "L_" exists. Matching is case-sensitive.
		if (unfiltered.IndexOf("L_") != (-1))
		{
			filtered = "Left_" + unfiltered.Substring(unfiltered.IndexOf("L_") + 2);
		}
		else
		{
			if (unfiltered.IndexOf("R_") != (-1))
			{
				filtered = "Right_" + unfiltered.Substring(unfiltered.IndexOf("R_") + 2);
			}
		}
		filtered = filtered.Replace("_", " ");
		filtered = AddSpacesForCamelCase(filtered);
		filtered = fixCasing(filtered);
		// A trailing single-letter word becomes a side. For example, "arm_l" becomes "arm l", then
		// "Arm l", then "Arm left". This needs at least two characters here.
		if (filtered.Substring(filtered.Length - 2, 2) == " l")
		{
			filtered = filtered.Substring(0, filtered.Length - 2) + " left";
		}
		else
		{
			if (filtered.Substring(filtered.Length - 2, 2) == " r")
			{
				filtered = filtered.Substring(0, filtered.Length - 2) + " right";
			}
		}
		return filtered;
	}

	public virtual string AddSpacesForCamelCase(string unfiltered)
	{
		string filtered;
		// The first character is kept unchanged, and an empty input fails here. An uppercase
		// letter not after a space or underscore gets a space and is lowercased: "Left armBone"
		// gives "Left arm bone". A character that is a digit, or is followed by one, is uppercased
		// with no space, so "arm2" gives "arM2". Symbols such as "-" equal their uppercase form,
		// so they also get a leading space.
		filtered = unfiltered.Substring(0, 1);
		for (int i = 1; i < unfiltered.Length; i++)
		{
			string previous;
			previous = unfiltered.Substring(i - 1, 1);
			string next;
			next = String.Empty;
			if (i < unfiltered.Length - 1)
				next = unfiltered.Substring(i + 1, 1);
			string current;
			current = unfiltered.Substring(i, 1);
			string upperCurrent;
			upperCurrent = current.ToUpper();
			int result;
			result = 0;
			if (int.TryParse(next, out result)
					|| int.TryParse(current, out result))
			{
				filtered += current.ToUpper();
			}
			else
			{
				if ((current == upperCurrent)
						&& current != (" ")
						&& previous != (" ")
						&& previous != ("_"))
				{
					filtered += " ";
					filtered += current.ToLower();
				}
				else
				{
					filtered += current.ToLower();
				}
			}
			print("filtered =" + filtered);
		}
		print("filtered from: " + unfiltered + " TO :" + filtered);
		return filtered;
	}

	public virtual string fixCasing(string unfiltered)
	{
		string filtered;
		filtered = string.Empty;
		string[] words;
		// Words longer than three characters are lowercased. Shorter words keep their case, so
		// "arM2" survives. If the input starts with a space, the first word is empty and
		// setFirstLetterUpper fails.
		words = unfiltered.Split(' ');
		filtered = setFirstLetterUpper(words[0]);
		for (int i = 1; i < words.Length; i++) if (words[i].Length > 3)
				filtered += " " + words[i].ToLower();
			else
				filtered += " " + words[i];
		return filtered;
	}

	public virtual string setFirstLetterUpper(string unfiltered)
	{
		// This needs a non-empty string. A one-character input yields just that character
		// uppercased.
		return unfiltered.Substring(0, 1).ToUpper() + unfiltered.Substring(1);
	}

	public virtual void Main()
	{
	}
}
