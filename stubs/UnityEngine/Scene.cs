// A stand-in for the Unity engine: cameras, simple physics, particles, lines, sound, materials,
// textures, gradients, canvas groups, WWW and UnityEvent. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public RenderTexture targetTexture;
		public float fieldOfView = 60;
		float _aspect;
		public float aspect { get { return _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; } set { _aspect = value; } }

		public static Camera main { get { return (Camera)Engine.All(typeof(Camera), false).FirstOrDefault(c => ((Camera)c).gameObject.tag == "MainCamera"); } }

		float tanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * tanHalf * aspect, (p.y / Screen.height * 2 - 1) * tanHalf, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * tanHalf * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * tanHalf) + 1) / 2 * Screen.height, l.z);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag, angularDrag = 0.05f, mass = 1;
		public bool useGravity = true, isKinematic;
		Vector3 force;

		public void AddForce(Vector3 f) { force += f; }
		/// <summary>
		/// The position is ignored, so the body gets no torque; Unity's AddForceAtPosition also
		/// turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 position) { force += f; }
		/// <summary>
		/// The transform moves at once; in Unity the body moves during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }

		/// <summary>One fixed step: gravity and forces, then drag, then the move. No collisions, no rotation.</summary>
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody b in Engine.All(typeof(Rigidbody), false))
			{
				if (!b.isKinematic)
				{
					b.velocity += ((b.useGravity ? Physics.gravity : Vector3.zero) + b.force / b.mass) * dt;
					b.velocity *= Mathf.Max(0, 1 - b.drag * dt);
					b.transform.position += b.velocity * dt;
				}
				b.force = Vector3.zero;
			}
		}
	}

	/// <summary>A sphere of radius 0.5 times the largest scale.</summary>
	public class Collider : Component { }

	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = Mathf.Infinity };
			foreach (Collider c in Engine.All(typeof(Collider), false))
			{
				Vector3 s = c.transform.lossyScale;
				float r = 0.5f * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
				Vector3 o = ray.origin - c.transform.position;
				float b = Vector3.Dot(o, ray.direction), disc = b * b - Vector3.Dot(o, o) + r * r;
				if (disc < 0) continue;
				float d = -b - Mathf.Sqrt(disc);
				// A ray that starts inside the sphere reports the point where it leaves, while
				// Unity's Raycast does not detect a collider that contains the ray's origin.
				if (d < 0) d = -b + Mathf.Sqrt(disc);
				if (d >= 0 && d < hit.distance) { hit.distance = d; hit.transform = c.transform; }
			}
			return hit.transform != null;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10;
	}

	public class LineRenderer : Component
	{
		public Vector3[] positions = new Vector3[0];
		public float startWidth, endWidth;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		float _volume = 1;
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public float pitch = 1, time;
		public bool isPlaying;
		public AudioClip clip;
		/// <summary>Counts of Play and PlayOneShot calls; nothing is heard.</summary>
		public int plays, oneShots;

		/// <summary>
		/// No clip ever finishes here, so isPlaying stays true until Stop; Unity clears it when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; time = 0; plays++; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { oneShots++; }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public void SetColor(string name, Color c) { values[name] = c; }
		public void SetVector(string name, Vector4 v) { values[name] = v; }
		public void SetFloat(string name, float f) { values[name] = f; }
		public void SetTexture(string name, Texture t) { values[name] = t; }
		public Color GetColor(string name) { return (Color)values[name]; }
		public Vector4 GetVector(string name) { return (Vector4)values[name]; }
		public float GetFloat(string name) { return (float)values[name]; }
		public Texture GetTexture(string name) { return (Texture)values[name]; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void SetPixels(Color[] colors) { pixels = colors; }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
			return block;
		}
		public byte[] GetRawTextureData() { return data; }
	}

	public enum RenderTextureFormat { DefaultHDR }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0) };
		public Color Evaluate(float t)
		{
			GradientColorKey a = colorKeys[0];
			foreach (GradientColorKey b in colorKeys)
			{
				if (t <= b.time) return b.time > a.time ? Color.Lerp(a.color, b.color, (t - a.time) / (b.time - a.time)) : b.color;
				a = b;
			}
			return a.color;
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	/// <summary>Reads a plain path or file:// URL from disk, and http(s):// through HttpClient, at once.</summary>
	public class WWW
	{
		byte[] bytes;
		public string error = string.Empty;

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
					using (HttpClient client = new HttpClient()) bytes = client.GetByteArrayAsync(url).Result;
				else
					bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return bytes == null ? null : new Texture2D(0, 0) { data = bytes }; } }
		public Texture2D textureNonReadable { get { return texture; } }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction action) { listeners.Add(action); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}
