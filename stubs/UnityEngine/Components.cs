// Stand-in for Unity's built-in components and assets (audio, animation, camera, renderers, UI,
// pointer events): they hold the values the scripts set and play no sound and draw nothing.
using System;

namespace UnityEngine
{
	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float dopplerLevel = 1f;
		float vol = 1f;
		bool playing;

		/// <summary>The clip last started by Play or PlayOneShot (the stand-in's record of what was heard).</summary>
		public AudioClip lastPlayed;

		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = clip != null; lastPlayed = clip; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
	}

	/// <summary>Legacy animation: keeps the name of the state last faded to.</summary>
	public class Animation : Behaviour
	{
		public string state;
		public void CrossFade(string animation) { state = animation; }
	}

	public class Animator : Behaviour
	{
		public string state;
		public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>Plain perspective projection from this camera's transform: 0..1 across the view, z the depth.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float half = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			float aspect = Screen.width / (float)Screen.height;
			return new Vector3(0.5f + local.x / (half * aspect) * 0.5f, 0.5f + local.y / half * 0.5f, local.z);
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class CanvasGroup : Component
	{
		float a = 1f;
		public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Slider : Behaviour
	{
		float v;
		public float value { get { return v; } set { v = Mathf.Clamp01(value); } }
	}

	public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
