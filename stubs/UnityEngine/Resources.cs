// Stand-in for Unity's Resources and TextAsset: files under <output>/Resources, blank placeholders otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; }
		public string text => Encoding.UTF8.GetString(bytes);
		public TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
		public override string ToString() => text;
	}

	public static class Resources
	{
		// Folder the assets are read from; src/Bingo.csproj copies src/Resources/** there.
		public static string BasePath = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, null);
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		// An existing file gives a TextAsset (or a Texture2D holding its bytes); a missing prefab, texture or
		// sound gives a blank placeholder named after the path. Untyped loads guess the kind from the folder.
		public static Object Load(string path, Type type)
		{
			if (type == null || type == typeof(Object))
				type = path.StartsWith("Sounds/") ? typeof(AudioClip) : path.StartsWith("Textures/") ? typeof(Texture2D)
					: FindFile(path) != null ? typeof(TextAsset) : typeof(GameObject);
			string key = type.Name + ":" + path;
			lock (loaded)
			{
				if (loaded.TryGetValue(key, out Object cached) && cached) return cached;
				string file = FindFile(path), name = Path.GetFileName(path);
				Object asset = null;
				if (type == typeof(TextAsset)) { if (file != null) asset = new TextAsset(name, File.ReadAllBytes(file)); }
				else if (type == typeof(Texture2D) || type == typeof(Texture))
				{
					var tex = new Texture2D(2, 2) { name = name };
					if (file != null) tex.LoadImage(File.ReadAllBytes(file));
					asset = tex;
				}
				else if (type == typeof(AudioClip)) asset = new AudioClip { name = name };
				else if (type == typeof(GameObject))
				{
					// A template, not a scene object: Instantiate copies it into the scene.
					var go = new GameObject(name);
					Runtime.sObjects.Remove(go);
					asset = go;
				}
				if (asset != null) loaded[key] = asset;
				return asset;
			}
		}

		static string FindFile(string path)
		{
			string dir = Path.Combine(BasePath, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			if (File.Exists(Path.Combine(dir, name))) return Path.Combine(dir, name);
			string[] files = Directory.GetFiles(dir, name + ".*");
			return files.Length > 0 ? files[0] : null;
		}
	}
}
