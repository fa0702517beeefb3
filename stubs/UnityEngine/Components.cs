// Stand-in for the Unity engine: the components and assets that the scripts use. Nothing is drawn,
// animated or heard; each keeps the state that the scripts set and read.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// The art's placeholder size; the engine takes it from the sprite or mesh.
		public Vector3 size = Vector3.one;
		public Material sharedMaterial;

		public Material material { get { return sharedMaterial; } }

		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.localScale;
				return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		// Placeholder textures are drawn once across their renderer.
		public Vector2 GetTextureScale(string propertyName)
		{
			return new Vector2(1, 1);
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			offsets.TryGetValue(propertyName, out offset);
			return offset;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 16f / 9;

		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		/// <summary>
		/// Orthographic: (0,0) is the bottom left of the view, (1,1) the top right; z is the distance
		/// in front of the camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (position.y - 0.5f) * 2 * orthographicSize, c.z + position.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
	}

	public class Collider2D : Behaviour
	{
	}

	public class PolygonCollider2D : Collider2D
	{
	}

	public class CircleCollider2D : Collider2D
	{
	}

	public class Collision2D
	{
		public Transform transform;
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public bool GetBool(string name)
		{
			bool value;
			bools.TryGetValue(name, out value);
			return value;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		// A trigger stays set until a transition would use it; there are none here.
		public void SetTrigger(string name)
		{
			bools[name] = true;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public bool isPlaying = true;
		public List<AnimationState> states = new List<AnimationState>();

		public void Stop()
		{
			isPlaying = false;
			foreach (AnimationState state in states)
				state.time = 0;
		}

		public IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}

		internal override Component Copy()
		{
			Animation copy = (Animation)base.Copy();
			copy.states = states.ConvertAll(s => new AnimationState { time = s.time });
			return copy;
		}
	}

	public class AnimationState
	{
		public float time;
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>
		/// Straight lines between the keys, held at the first and last values outside them.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1;
		// Names of the clips played, for the host to show.
		public List<string> played = new List<string>();

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!mute)
				played.Add(clip.name);
		}
	}
}
