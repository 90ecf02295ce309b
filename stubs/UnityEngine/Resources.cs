// Stand-in for the Unity engine: not Unity's code. Assets loaded by path from the Resources folder beside the
// program: a sprite sheet is path.png cut into square cells in one row (side = the image's height, pixels
// blank), audio clips are the files of a folder, a text asset is a file's text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public sealed class AudioClip : Object
	{
	}

	public static class Resources
	{
		private static readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

		private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object
		{
			return (T)Cached(typeof(T).Name + ":" + path, () =>
			{
				string file = Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Root, path)), Path.GetFileName(path) + ".*").FirstOrDefault();
				return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			});
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return (T[])Cached(typeof(T).Name + "[]:" + path, () =>
			{
				if (typeof(T) == typeof(AudioClip))
					return Directory.GetFiles(Path.Combine(Root, path)).OrderBy(f => f, StringComparer.Ordinal).Select(f => new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
				return Sheet(path);
			});
		}

		private static object Cached(string key, Func<object> load)
		{
			if (!loaded.TryGetValue(key, out object asset))
				loaded[key] = asset = load();
			return asset;
		}

		private static Sprite[] Sheet(string path)
		{
			byte[] header = new byte[24];
			using (var file = File.OpenRead(Path.Combine(Root, path + ".png")))
				file.ReadExactly(header, 0, 24);
			int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
			int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
			var texture = new Texture2D(width, height) { name = Path.GetFileName(path) };
			var sprites = new Sprite[width / height];
			for (int i = 0; i < sprites.Length; i++)
			{
				sprites[i] = Sprite.Create(texture, new Rect(i * height, 0, height, height), new Vector2(0f, 1f), 1f);
				sprites[i].name = texture.name + "_" + i;
			}
			return sprites;
		}
	}
}
