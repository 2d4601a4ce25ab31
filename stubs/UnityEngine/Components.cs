// Stand-in for the Unity engine's camera, renderers, art, sound, animation and particle
// components: they hold what they are given; nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first live camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.m_objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>()) return go.GetComponent<Camera>();
				return null;
			}
		}

		/// <summary>Orthographic projection onto this camera's pixel rectangle.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// This stub always projects orthographically and ignores the camera's rotation, unlike
			// Unity, which uses the camera's own projection and orientation.
			float pixelWidth = rect.width * Screen.width, pixelHeight = rect.height * Screen.height;
			float halfHeight = orthographicSize, halfWidth = orthographicSize * pixelWidth / pixelHeight;
			Vector3 d = position - transform.position;
			return new Vector3(rect.x * Screen.width + (d.x / halfWidth + 1) * 0.5f * pixelWidth,
				rect.y * Screen.height + (d.y / halfHeight + 1) * 0.5f * pixelHeight, d.z);
		}
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		/// <summary>
		/// The rect and pivot are ignored here, unlike Unity, which cuts the sprite from the rect
		/// and sets its origin at the pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			return m_textures.TryGetValue(propertyName, out texture) ? texture : null;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material m_material;
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();
		string m_playing;

		public void AddClip(AnimationClip clip, string newName) { m_states.Add(new AnimationState { name = newName }); }
		public bool Play(string animation) { m_playing = animation; return true; }
		public void CrossFade(string animation) { m_playing = animation; }
		public bool IsPlaying(string name) { return m_playing == name; }
		public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
	}
}
