// Stand-in for the Unity engine: art assets (Texture, Texture2D, Sprite, Mesh). Nothing is drawn: a texture keeps
// the image bytes it was given, and a texture that was drawn into encodes as a blank 1x1 PNG.
using System;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
		byte[] image;

		Texture2D() { }
		public Texture2D(int width, int height) { }

		public bool LoadImage(byte[] data) { image = data; return true; }
		public void ReadPixels(Rect source, int destX, int destY) { image = null; }
		public void Apply() { }
		public byte[] EncodeToPNG() { return (byte[])(image ?? blankPng).Clone(); }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = "" }; }
	}

	public class Mesh : Object
	{
		public Vector2[] uv { get; set; } = new Vector2[0];
	}
}
