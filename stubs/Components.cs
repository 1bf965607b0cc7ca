// Stand-in for Unity's value-holding components (Animator, ParticleSystem, Light, AudioSource,
// SpriteRenderer), its assets (Sprite, Texture2D, ScriptableObject) and the inspector attributes,
// so the game's scripts build and run without the engine. They keep the values the scripts set.
// Left out: animation, particles, lighting, sound and drawing themselves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Parameters only. A trigger reads as true in the frame it was set, until the next frame consumes it.</summary>
	public class Animator : Component
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> triggers = new Dictionary<string, int>();

		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetBool(string name, bool value) => bools[name] = value;
		public void SetTrigger(string name) => triggers[name] = Time.frameCount;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
		public bool GetBool(string name) => bools.GetValueOrDefault(name) || (triggers.TryGetValue(name, out int frame) && frame == Time.frameCount);
	}

	/// <summary>Emits nothing.</summary>
	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	public class Light : Component
	{
		public float intensity = 1;
	}

	public class AudioSource : Component
	{
		public float pitch = 1;
		public float volume = 1;
	}

	public class Sprite : Object { }

	public class Texture2D : Object { }

	public class ScriptableObject : Object { }

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public int sortingOrder;
		public Sprite sprite;
	}

	public class SerializeField : Attribute { }

	public class HideInInspector : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SpaceAttribute : Attribute { }

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class TextAreaAttribute : Attribute { }
}
