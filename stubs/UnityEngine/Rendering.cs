// Stand-in for UnityEngine (Unity 4): what the scripts touch of rendering, physics, cameras, lights,
// animation, GUI textures and the device camera. Nothing is drawn; the state is what's kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>A new material with the source's name, shader and properties.</summary>
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public void SetColor(string propertyName, Color color)
		{
			if (propertyName == "_Color")
				this.color = color;
		}
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		Material[] assigned = new Material[0];

		public bool enabled { get; set; } = true;

		/// <summary>A copy of the array: changing it changes nothing until it is set back.</summary>
		public Material[] materials
		{
			get { return (Material[])assigned.Clone(); }
			set { assigned = (Material[])value.Clone(); }
		}

		public Material material
		{
			get { return assigned.Length > 0 ? assigned[0] : null; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal virtual Bounds localBounds { get { return new Bounds(); } }

		/// <summary>The world box around the local bounds, through the transform and its parents.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = localBounds;
				Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
				for (int corner = 0; corner < 8; corner++)
				{
					Vector3 point = transform.TransformPoint(new Vector3(
						(corner & 1) == 0 ? local.min.x : local.max.x,
						(corner & 2) == 0 ? local.min.y : local.max.y,
						(corner & 4) == 0 ? local.min.z : local.max.z));
					min = Vector3.Min(min, point);
					max = Vector3.Max(max, point);
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Bounds localBounds { get { return new Bounds(Vector3.zero, size); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override Bounds localBounds { get { return sharedMesh == null ? new Bounds() : sharedMesh.bounds; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider on an active object that the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider collider in Host.Live().SelectMany(o => o.components.OfType<Collider>()))
			{
				float distance;
				if (collider.enabled && collider.bounds.IntersectRay(ray, out distance) && distance < nearest)
				{
					nearest = distance;
					hitInfo = new RaycastHit { collider = collider, point = ray.origin + ray.direction * distance };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	/// <summary>A perspective camera looking down its transform's forward axis.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		float aspect { get { return (float)Screen.width / Screen.height; } }

		float halfHeight { get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		/// <summary>The ray from the camera through a screen point (origin bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * halfHeight * aspect, (2 * position.y / Screen.height - 1) * halfHeight, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		/// <summary>The screen point (origin bottom left) of a world point; z is its depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (local.z * halfHeight * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * halfHeight) + 1) / 2 * Screen.height, local.z);
		}
	}

	public class Light : Behaviour
	{
	}

	/// <summary>A flat picture placed by its transform's viewport position and a pixel inset.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		internal Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, (1 - p.y) * Screen.height - pixelInset.y - pixelInset.height, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public bool enabled;
	}

	/// <summary>Named states; the default (first) state's time runs while the animation plays.</summary>
	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		public bool isPlaying { get; private set; }

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName });
		}

		public bool Play()
		{
			if (states.Count == 0)
				return false;
			states[0].enabled = true;
			isPlaying = true;
			return true;
		}

		/// <summary>Stops and rewinds every state.</summary>
		public void Stop()
		{
			foreach (AnimationState state in states)
			{
				state.enabled = false;
				state.time = 0;
			}
			isPlaying = false;
		}

		internal void Advance(float deltaTime)
		{
			if (isPlaying && enabled)
				foreach (AnimationState state in states.Where(s => s.enabled))
					state.time += deltaTime;
		}
	}

	public struct WebCamDevice
	{
		public string name;
		public bool isFrontFacing;
	}

	/// <summary>The device camera's picture: no frames here, only which camera plays.</summary>
	public class WebCamTexture : Texture
	{
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			name = deviceName;
		}

		public static WebCamDevice[] devices { get { return (WebCamDevice[])Host.webCamDevices.Clone(); } }

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
