// Stand-in for the game engine's render and audio data: nothing is drawn or heard; the host lists
// what the game has made visible or set playing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height / 2f / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float z = p.z == 0 ? 1e-5f : p.z;
			return new Vector3(Screen.width / 2f + p.x / z * f, Screen.height / 2f + p.y / z * f, p.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool own;

		/// <summary>The filter's own copy of the shared mesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (!own && sharedMesh != null) sharedMesh = sharedMesh.Copy();
				own = true;
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				own = true;
			}
		}
	}

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }

		internal Mesh Copy()
		{
			return new Mesh { name = name, _vertices = _vertices, _uv = _uv, _colors = _colors, _triangles = _triangles };
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		internal Vector2 textureOffset;

		public Material(string name)
		{
			this.name = name;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			textureOffset = offset;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>A blank texture of the given size.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public float characterSize = 1;
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds.</summary>
		public float length = 1;
	}

	/// <summary>Plays for the clip's length (a looping clip until stopped); one-shots play beside it.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool paused;
		float left;
		readonly List<AudioClip> shots = new List<AudioClip>();
		readonly List<float> shotsLeft = new List<float>();

		public bool isPlaying { get { return !paused && (left > 0 || shots.Count > 0); } }

		public void Play()
		{
			paused = false;
			left = clip == null ? 0 : loop ? float.MaxValue : clip.length;
		}

		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			shots.Add(clip);
			shotsLeft.Add(clip.length);
		}

		internal void Advance(float dt)
		{
			if (paused) return;
			left -= dt;
			for (int i = shots.Count - 1; i >= 0; i--)
			{
				shotsLeft[i] -= dt;
				if (shotsLeft[i] > 0) continue;
				shots.RemoveAt(i);
				shotsLeft.RemoveAt(i);
			}
		}

		internal IEnumerable<AudioClip> Playing()
		{
			if (paused) yield break;
			if (left > 0) yield return clip;
			foreach (AudioClip c in shots) yield return c;
		}
	}
}
