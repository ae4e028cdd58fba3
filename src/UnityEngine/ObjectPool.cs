/*
 * A lazily created singleton component that keeps a static string-to-GameObject map.
 * GetGameObject(key, prefabPath) creates the object from Resources on first use and returns the
 * stored one after that. The map is static, so it is shared by every instance and outlives any one
 * of them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ObjectPool : MonoBehaviour
    {
        public static ObjectPool mInstance = null;
        static Dictionary<string, GameObject> mMap = new Dictionary<string, GameObject>();

        public static ObjectPool Instance()
        {
            if (mInstance == null)
            {
                // Reuses an ObjectPool already in the scene. If none exists, it creates one on a
                // new "ObjectPool" GameObject.
                mInstance = FindObjectOfType(typeof(ObjectPool)) as ObjectPool;
                if (mInstance == null)
                {
                    GameObject Prefab = new GameObject("ObjectPool");
                    mInstance = Prefab.AddComponent(typeof(ObjectPool)) as ObjectPool;
                }
            }
            return mInstance;
        }

        public void Awake()
        {
            // Keeps the pool alive across scene loads. Objects in the map are not marked this way.
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// 매핑 오브젝트가 있는지 확인
        /// </summary>
        public GameObject GetGameObject(string key)
        {
            // Returns whatever is stored, or null for an unknown key.
            if (mMap.ContainsKey(key))
            {
                return mMap[key];
            }

            return null;
        }

        /// <summary>
        /// 해당 키로 오브젝트 겟
        /// </summary>
        public GameObject GetGameObject(string key, string prefabPath)
        {
            if (mMap.ContainsKey(key) && mMap[key] != null)
            {
                return mMap[key];
            }

            // A missing key, or one whose object a scene load destroyed, instantiates the prefab
            // at the origin and stores it, so later calls return the same object.
            mMap.Remove(key);
            AddObject(key, prefabPath);
            return mMap[key];
        }

        public void AddObject(string key, string prefabPath)
        {
            GameObject Prefab = Instantiate(Resources.Load(prefabPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            // Dictionary.Add throws on a duplicate key, so the AddObject overloads are only for
            // new keys.
            mMap.Add(key, Prefab);
        }

        public void AddObject(string key, string prefabPath, Vector3 v3)
        {
            GameObject Prefab = Instantiate(Resources.Load(prefabPath), v3, Quaternion.identity) as GameObject;
            mMap.Add(key, Prefab);
        }

        public void AddObject(string key, GameObject obj)
        {
            mMap.Add(key, obj);
        }

        public static bool isContain(string key)
        {
            // Checks only that the key exists, not that its object is still alive.
            return mMap.ContainsKey(key);
        }
    }
}
