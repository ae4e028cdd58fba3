/*
 * Provides one shared atlas registry. The instance property reuses a UIAtlasManager found in the
 * scene, or creates a new object that carries one, and callers look up atlases in its public list
 * by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAtlasManager : MonoBehaviour
{
	static UIAtlasManager s_Instance;

	public static UIAtlasManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(UIAtlasManager)) as UIAtlasManager;
            }

			if (s_Instance == null)
			{
                GameObject go = new GameObject("UIAtlasManager");
                s_Instance = go.AddComponent(typeof(UIAtlasManager)) as UIAtlasManager;
            }
			return s_Instance;
		}
	}

    public List<UIAtlas> mAtlasList = new List<UIAtlas>();

    /// <summary>
    /// Searches the list in order by object name and returns the first match, or null when none
    /// matches or the list is empty.
    /// </summary>
    public UIAtlas GetAtlas(string name)
    {
        UIAtlas atlas = null;

        foreach(UIAtlas ui in mAtlasList)
        {
            if(ui.name == name)
            {
                atlas = ui;
                break;
            }
        }

        return atlas;
    }

	void OnApplicationQuit()
	{
		Destroy(gameObject);
	}
}
