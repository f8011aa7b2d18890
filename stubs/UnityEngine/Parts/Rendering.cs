// Stand-in for Unity's engine (UnityEngine): renderers, meshes, materials, shaders and textures (Unity 4
// shapes). Nothing is drawn: they keep what is set. Blank placeholders (no art here) are built with the
// parameterless constructors. Mesh keeps its geometry and computes its bounds from the vertices.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		object m_PropsOwner;

		// A copied material (Instantiate) takes its own property table before its first change.
		Dictionary<string, object> Props
		{
			get
			{
				if (!ReferenceEquals(m_PropsOwner, this)) { m_Props = new Dictionary<string, object>(m_Props); m_PropsOwner = this; }
				return m_Props;
			}
		}

		public Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get; set; }
		public Color color { get { object c; return m_Props.TryGetValue("_Color", out c) ? (Color)c : Color.white; } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null || mat == this) return;
			Props.Clear();
			foreach (KeyValuePair<string, object> p in mat.m_Props) m_Props[p.Key] = p.Value;
		}

		public void SetColor(string propertyName, Color color) { Props[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { Props[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { Props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { object t; return m_Props.TryGetValue(propertyName, out t) ? t as Texture : null; }
	}

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				Vector3 min = Vector3.zero, max = Vector3.zero;
				for (int i = 0; i < m_Vertices.Length; i++)
				{
					min = i == 0 ? m_Vertices[0] : Vector3.Min(min, m_Vertices[i]);
					max = i == 0 ? m_Vertices[0] : Vector3.Max(max, m_Vertices[i]);
				}
				bounds = new Bounds((min + max) * 0.5f, max - min);
			}
		}

		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				m_SubMeshes = new List<int[]>(m_SubMeshes);
				while (m_SubMeshes.Count > Mathf.Max(1, value)) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
			}
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			bounds = new Bounds();
			m_SubMeshes = new List<int[]> { new int[0] };
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= m_SubMeshes.Count) { Debug.LogError("Mesh.SetTriangles: submesh index out of range"); return; }
			m_SubMeshes = new List<int[]>(m_SubMeshes) { [submesh] = (int[])triangles.Clone() };
		}

		// A strip (v0 v1 v2 v3 ...) becomes the triangles (v0 v1 v2), (v2 v1 v3), ... keeping one winding.
		public void SetTriangleStrip(int[] triangles, int submesh)
		{
			List<int> list = new List<int>();
			for (int i = 0; i + 2 < triangles.Length; i++)
			{
				if ((i & 1) == 0) list.AddRange(new[] { triangles[i], triangles[i + 1], triangles[i + 2] });
				else list.AddRange(new[] { triangles[i + 1], triangles[i], triangles[i + 2] });
			}
			SetTriangles(list.ToArray(), submesh);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		// Unity gives the filter its own mesh on first access; here the filter's mesh is its shared mesh.
		public Mesh mesh
		{
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials;

		public bool enabled { get; set; } = true;

		// A renderer starts with one blank material; empty slots are filled with blank materials when read.
		// Reading gives a copy of the array holding the renderer's materials.
		public Material[] materials
		{
			get
			{
				if (m_Materials == null) m_Materials = new Material[1];
				for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] == null) m_Materials[i] = new Material();
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material material
		{
			get { if (materials.Length == 0) m_Materials = new[] { new Material() }; return m_Materials[0]; }
			set { if (materials.Length == 0) m_Materials = new[] { value }; else m_Materials[0] = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}
