// Stands in for the engine's rendering: renderers, materials, shaders' globals, textures, meshes, projectors,
// cameras (with plain perspective point and ray conversions), quality settings and gizmos. Nothing is drawn;
// each keeps its state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		/// <summary>The renderer whose own instance this is (see Renderer.material).</summary>
		internal Renderer m_owner;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			m_floats = new Dictionary<string, float>(source.m_floats);
		}

		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }

		public float GetFloat(string propertyName) { float v; m_floats.TryGetValue(propertyName, out v); return v; }
	}

	public static class Shader
	{
		static Dictionary<string, Vector4> s_vectors = new Dictionary<string, Vector4>();
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_vectors[propertyName] = vec; }
		public static Vector4 GetGlobalVector(string propertyName) { Vector4 v; s_vectors.TryGetValue(propertyName, out v); return v; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;

		public Material sharedMaterial { get { return m_material; } set { m_material = value; } }

		/// <summary>This renderer's own copy of its material, made at the first use; copies of the object make theirs.</summary>
		public Material material
		{
			get
			{
				if (m_material != null && m_material.m_owner != this)
				{
					m_material = new Material(m_material);
					m_material.m_owner = this;
				}
				return m_material;
			}
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class ParticleRenderer : Renderer
	{
		public float lengthScale = 1;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Projector : Behaviour
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float depth;
		public Color backgroundColor = Color.black;
		float m_aspect = -1;

		/// <summary>The enabled camera of an active object named "Main Camera", else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
				{
					if (!c.enabled) continue;
					if (c.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		/// <summary>Width over height: the screen's until set, again after ResetAspect.</summary>
		public float aspect
		{
			get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; }
			set { m_aspect = value; }
		}

		public void ResetAspect() { m_aspect = -1; }

		/// <summary>The direction, in camera space, through a viewport point (0..1 across the view), one unit deep.</summary>
		Vector3 ViewDirection(float vx, float vy)
		{
			float t = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((2 * vx - 1) * t * aspect, (2 * vy - 1) * t, 1);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * ViewDirection(position.x, position.y));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0));
		}

		/// <summary>The world point under a screen point (pixels, y up) at depth position.z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 d = ViewDirection(position.x / Screen.width, position.y / Screen.height);
			return transform.position + transform.rotation * (d * position.z);
		}
	}

	public enum QualityLevel { Fastest, Fast, Good }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
	}

	/// <summary>Editor drawing aids: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
