/*
 * Places MarkPoint prefab instances on a grid under this object. A row and column are turned into
 * a local position with cells 9 units apart, where columns move right and rows move down. The
 * three-argument overload chooses a grid origin per card, tracks each mark, and can be called
 * before Awake because it loads the prefab and list itself. CloseAll destroys the tracked marks,
 * and it runs when the component is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class MarkDisplay : MonoBehaviour
{
	private List<GameObject> mGameObjects;

	private UnityEngine.Object mMarkPoint;

	/// <summary>
	/// Grid origin used by the two-argument ShowPoint.
	/// </summary>
	private int mPosX = -49;

	private int mPosY = 34;

	public MarkDisplay()
	{
	}

	private void Awake()
	{
		if (this.mGameObjects == null)
		{
			this.mGameObjects = new List<GameObject>();
		}
		this.mMarkPoint = Resources.Load("Prefabs/MarkPoint");
	}

	/// <summary>
	/// Row 0, column 0 lands at (-49, 34), and row 1, column 2 at (-31, 25). Marks placed here are
	/// not added to mGameObjects, so CloseAll leaves them in place.
	/// </summary>
	public void ShowPoint(int row, int col)
	{
		float x = (float)(this.mPosX + 9 * col);
		float y = (float)(this.mPosY - 9 * row);
		GameObject gameObject = UnityEngine.Object.Instantiate(this.mMarkPoint, base.transform.position, Quaternion.identity) as GameObject;
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = new Vector3(x, y, -10f);
	}

	/// <summary>
	/// cardOrder 0 uses origin (-22, 21) and cardOrder 1 uses (26, 21); any other value returns
	/// without placing a mark. For example, card 1, row 2, column 3 gives (53, 3).
	/// </summary>
	public void ShowPoint(int cardOrder, int row, int col)
	{
		int num = 0;
		int num2 = 0;
		int num3 = -1;
		if (cardOrder != 0)
		{
			if (cardOrder != 1)
			{
				return;
			}
			num = 26;
			num2 = 21;
		}
		else
		{
			num = -22;
			num2 = 21;
		}
		float x = (float)(num + 9 * col);
		float y = (float)(num2 - 9 * row);
		// Loads the prefab and makes the list if this runs before Awake has done so; Awake then
		// keeps the list.
		if (this.mMarkPoint == null)
		{
			this.mMarkPoint = Resources.Load("Prefabs/MarkPoint");
		}
		if (this.mGameObjects == null)
		{
			this.mGameObjects = new List<GameObject>();
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(this.mMarkPoint, base.transform.position, Quaternion.identity) as GameObject;
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = new Vector3(x, y, (float)num3);
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		this.mGameObjects.Add(gameObject);
	}

	public void CloseAll()
	{
		GameObject gameObject = null;
		for (int i = 0; i < this.mGameObjects.Count; i++)
		{
			gameObject = this.mGameObjects[i];
			UnityEngine.Object.Destroy(gameObject);
			gameObject = null;
		}
		this.mGameObjects.Clear();
	}

	private void OnDisable()
	{
		this.CloseAll();
	}
}
