// Stand-in for NGUI's widgets and containers (no rendering: each widget only keeps its state).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// Pixel sizes come from the art, which is not here; the size stays as set.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	// Nothing is clipped here: a widget that is on is visible.
	public bool IsVisible(UIWidget w)
	{
		return w != null && w.enabled && w.gameObject.activeInHierarchy;
	}
}

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}

public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum = Vector3.zero;

	// Back to the top of the list: the content has no drag offset to undo here.
	public void ResetPosition() { currentMomentum = Vector3.zero; }
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	// Places the children in rows (or columns) of maxPerLine cells, in child order.
	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			int line = maxPerLine > 0 ? n / maxPerLine : 0;
			int pos = maxPerLine > 0 ? n % maxPerLine : n;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(pos * cellWidth, -line * cellHeight, t.localPosition.z)
				: new Vector3(line * cellWidth, -pos * cellHeight, t.localPosition.z);
			n++;
		}
	}
}

public class UICamera : MonoBehaviour
{
	// The object the last tap went to (the host sets it when it delivers a click).
	public static GameObject selectedObject;
}

public class RealTime : MonoBehaviour
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUITools
{
	public static GameObject AddChild(this GameObject parent)
	{
		return AddChild(parent, null);
	}

	// A copy of the prefab (or an empty object) placed under parent at the origin.
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("GameObject");
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	// There is no audio output: the clip is only accepted.
	public static AudioSource PlaySound(AudioClip clip, float volume = 1f)
	{
		return null;
	}

	// Inclusive at both ends.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
