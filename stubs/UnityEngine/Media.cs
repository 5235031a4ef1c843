// Stand-in for Unity's art, sound, camera, animation and physics components: blank assets and
// components that keep the values the game sets and reads back, and record what is played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Texture : Object { public int width, height; }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A blank (white) RGB image of the texture's size as PNG bytes.</summary>
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new MemoryStream();
			WriteInt(header, width); WriteInt(header, height);
			header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", header.ToArray());
			var raw = new MemoryStream();
			byte[] row = Filled(width * 3);
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(row, 0, row.Length); }
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte[] Filled(int n) { var b = new byte[n]; Array.Fill(b, (byte)255); return b; }
		static void WriteInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			var body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xffffffff;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(s, (int)~crc);
		}
	}

	public class AudioClip : Object { public float length { get { return 1f; } } }

	/// <summary>An audio source that plays nothing aloud; it keeps its clip and records what it played.</summary>
	public class AudioSource : Behaviour
	{
		/// <summary>Every clip played by any source, by name, in order ("name" or "oneshot:name"; " (muted)" after it on a muted source).</summary>
		public static readonly List<string> Played = new List<string>();
		public AudioClip clip;
		public bool mute, loop, playOnAwake;
		float endsAt = -1;
		public bool isPlaying { get { return endsAt >= 0 && (loop || Time.time < endsAt); } }
		public void Play()
		{
			if (clip == null) return;
			endsAt = Time.time + clip.length;
			Record(clip.name);
		}
		public void PlayOneShot(AudioClip c) { if (c != null) Record("oneshot:" + c.name); }
		void Record(string played) { Played.Add(played + (mute ? " (muted)" : "")); }
	}

	public class Camera : Behaviour { }

	public struct AnimatorStateInfo { public float length { get { return 1f; } } }

	/// <summary>An animator that animates nothing; each state lasts a second. It keeps the state played last and counts the plays (the host's clip events read them).</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public string state { get; private set; }
		public int plays { get; private set; }
		public void Play(string stateName) { state = stateName; plays++; }
		public void Rebind() { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}

	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size; }
}
