/*
 * Caches textures in two levels: an in-memory dictionary and PNG files under
 * Util.GetCacheFilePath(), both under the same key. LoadTexture checks memory first, then disk,
 * decoding the file and keeping it in memory. SetTexture writes to both levels. DeleteCache
 * removes the directory but leaves the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System.IO;

namespace GameData
{
    // 텍스쳐를 앱내에 저장해서 쓸만한 곳에 쓰기 위한 클래스
    // 네트워크에서 불러오는 소스는 항상 지우게 되니까 캐쉬가 필요할 것 같아 보임
    internal static class TextureCacheDir
    {
        public static Dictionary<string, Texture2D> Textures = new Dictionary<string, Texture2D>();

        public static bool HasCache(string key)
        {
            string path = Util.GetCacheFilePath() + "/" + key;

            // Only checks existence and does not load anything.
            return Textures.ContainsKey(key) || File.Exists(path);
        }

        public static Texture2D LoadTexture(string key)
        {
            if (Textures.ContainsKey(key))
            {
                return Textures[key];
            }
            else
            {
                string path = Util.GetCacheFilePath() + "/" + key;
                if (File.Exists(path))
                {
                    // LoadImage resizes this 0 by 0 texture to the decoded image.
                    Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false, true);
                    texture.LoadImage(File.ReadAllBytes(path));
                    Textures[key] = texture;
                    return texture;
                }
            }

            return null;
        }

        public static void SetTexture(string key, Texture2D texture)
        {
            // A null texture is kept in memory without a file, so LoadTexture then returns null
            // for that key.
            Textures[key] = texture;
            if (texture != null)
            {
                string path = Util.GetCacheFilePath() + "/" + key;
                byte[] encodeData = texture.EncodeToPNG();
                File.WriteAllBytes(path, encodeData);
            }
        }

        public static void DeleteCache()
        {
            if (Directory.Exists(Util.GetCacheFilePath()))
            {
                try
                {
                    // IOException is ignored; other exceptions propagate.
                    Directory.Delete(Util.GetCacheFilePath(), true);
                }
                catch (System.IO.IOException)
                {
                }
            }
        }

        public static string TrimURLKey(string url)
        {
            int lastslashIndex = url.LastIndexOf("/");
            int periodIndex = url.LastIndexOf(".");
            string key = url.Substring(lastslashIndex, periodIndex - lastslashIndex);

            return key;
        }
    }
}
