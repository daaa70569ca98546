// Stand-in for the Unity engine's rendering types, with no renderer behind them: their state is
// what they would show (materials and their properties, line points, mesh colours, particles).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// The width and height are ignored in this stub, while Unity's Texture2D keeps them as its
		/// size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader in this stub, unlike Unity, which returns null for a shader
		/// it can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	// SetColor and SetFloat define a property, HasProperty reads it.
	public class Material : Object
	{
		readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;

		public Material(Shader shader) { name = shader.name; }
		public Material(Material source)
		{
			name = source.name;
			_properties = new Dictionary<string, object>(source._properties);
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}

		public bool HasProperty(string propertyName) { return _properties.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color color) { _properties[propertyName] = color; }
		public Color GetColor(string propertyName) { object v; return _properties.TryGetValue(propertyName, out v) ? (Color)v : Color.clear; }
		public void SetFloat(string propertyName, float value) { _properties[propertyName] = value; }
		public float GetFloat(string propertyName) { object v; return _properties.TryGetValue(propertyName, out v) ? (float)v : 0f; }
	}

	// material and materials give this renderer's own copies of the shared materials, as in Unity.
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		bool _instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new[] { value }; _instanced = false; }
		}
		public Material material { get { return materials.FirstOrDefault(); } }
		public Material[] materials
		{
			get
			{
				if (!_instanced)
				{
					m_Materials = m_Materials.Select(m => m == null ? null : new Material(m)).ToArray();
					_instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
		}
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[2];
		[SerializeField] float m_StartWidth = 1f, m_EndWidth = 1f;
		public float startWidth { get { return m_StartWidth; } }
		public float endWidth { get { return m_EndWidth; } }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
	}

	public class TrailRenderer : Renderer { }

	public class Mesh : Object
	{
		[SerializeField] Color[] m_Colors = new Color[0];
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }
		internal Mesh Copy() { return new Mesh { name = name, m_Colors = (Color[])m_Colors.Clone() }; }
	}

	// mesh gives this filter's own copy of the shared mesh, as in Unity.
	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		bool _instanced;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; _instanced = false; } }
		public Mesh mesh
		{
			get
			{
				if (!_instanced && m_Mesh != null) { m_Mesh = m_Mesh.Copy(); _instanced = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; _instanced = true; }
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	// A looping system emits from Play until Stop, another bursts once at Play; IsAlive until
	// startLifetime has passed after emission ended.
	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float gravityModifier;
		public float startLifetime = 5f;
		public bool loop = true;
		[SerializeField] bool m_Emission = true;
		bool _playing;
		float _emitEnd = float.NegativeInfinity;

		bool Emitting { get { return _playing && m_Emission && loop; } }

		public bool enableEmission
		{
			get { return m_Emission; }
			set
			{
				if (Emitting && !value) _emitEnd = Time.time;
				m_Emission = value;
			}
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps._playing = true;
				if (!ps.loop) ps._emitEnd = Time.time;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (ps.Emitting) ps._emitEnd = Time.time;
				ps._playing = false;
			}
		}

		public bool IsAlive(bool withChildren = true)
		{
			return Systems(withChildren).Any(ps => ps.Emitting || Time.time - ps._emitEnd < ps.startLifetime);
		}
	}
}
