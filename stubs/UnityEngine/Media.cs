// Stand-in for Unity's textures, audio, Animation and colliders: plain state, no rendering or sound.
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] mBytes;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { }

		// Keeps the bytes; a PNG header gives the size.
		public bool LoadImage(byte[] data)
		{
			mBytes = data;
			if (data == null || data.Length == 0) return false;
			if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			// Any non-empty data counts as loaded here; Unity returns false for data it cannot
			// decode.
			return true;
		}

		/// <summary>
		/// This returns the loaded bytes unchanged instead of encoding pixels as Unity does.
		/// </summary>
		public byte[] EncodeToPNG() => mBytes ?? new byte[0];
	}

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, time;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() { isPlaying = false; time = 0; }
		public void Pause() => isPlaying = false;
	}

	// Clips are art, not built here: Play does nothing further.
	public class Animation : Behaviour
	{
		public bool Play() => true;
		public bool Play(string animation) => true;
		public void Stop() { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}
}
