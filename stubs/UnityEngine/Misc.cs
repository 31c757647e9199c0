// Stand-in for Unity's Renderer, Material, Camera, AudioSource, AudioClip, AndroidJavaObject and
// AndroidJavaClass. Nothing is drawn or played; there is no Android here.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	/// <summary>
	/// Drawn as a unit cube scaled by its transform: bounds centre = position, size = localScale.
	/// </summary>
	public class Renderer : Component
	{
		private Material ownMaterial;

		public bool enabled = true;

		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material()); }
		}

		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.localScale); }
		}
	}

	/// <summary>
	/// A perspective camera at its transform, looking along transform.forward.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public float aspect
		{
			get { return Screen.width / (float)Screen.height; }
		}

		/// <summary>
		/// The camera on "Main Camera", else the first camera.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Engine.Live<Camera>())
				{
					if (c.gameObject.name == "Main Camera")
					{
						return c;
					}
					if (first == null)
					{
						first = c;
					}
				}
				return first;
			}
		}

		/// <summary>
		/// position: screen pixels from the bottom left. The ray starts at the camera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (position.x / Screen.width * 2f - 1f) * tan * aspect;
			float y = (position.y / Screen.height * 2f - 1f) * tan;
			return new Ray(transform.position, transform.forward + transform.right * x + transform.up * y);
		}

		/// <summary>
		/// The inverse of ScreenPointToRay: screen pixels from the bottom left; z is the depth along forward.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 d = position - transform.position;
			float z = Vector3.Dot(d, transform.forward);
			float x = Vector3.Dot(d, transform.right) / z / (tan * aspect);
			float y = Vector3.Dot(d, transform.up) / z / tan;
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, z);
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Silent.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	/// <summary>
	/// No Java here: calls do nothing.
	/// </summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
