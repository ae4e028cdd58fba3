using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The friend rank list of the lobby. InitTableView rebuilds every row: a section row at the start
/// of each non-empty section (0 = ranked friends, 1 = invitable friends), then one row per
/// GameData.FriendRankData. Rows are laid out from y = -23 downward at 47 units each.
/// </summary>
public class InfiniteListPopulator : MonoBehaviour
{
	public UIScrollView draggablePanel;

	private List<GameObject> mRows = new List<GameObject>();

	public void InitTableView(ArrayList data, List<int> sectionStarts)
	{
		if (draggablePanel == null)
			draggablePanel = GetComponent<UIScrollView>();

		foreach (GameObject row in mRows)
			Destroy(row);
		mRows.Clear();

		GameObject itemPrefab = Resources.Load("Prefabs/FriendRankItem") as GameObject;
		GameObject sectionPrefab = Resources.Load("Prefabs/FriendSectionItem") as GameObject;

		for (int s = 0; s < sectionStarts.Count; s++)
		{
			int start = sectionStarts[s];
			int end = (s + 1 < sectionStarts.Count) ? sectionStarts[s + 1] : data.Count;
			if (start >= end)
				continue;

			GameObject section = AddRow(sectionPrefab);
			section.transform.FindChild("Label").GetComponent<UILabel>().text = (s == 0) ? StringTable.FRIENDLIST_SECTION_RANK : StringTable.FRIENDLIST_SECTION_INVITE;

			for (int i = start; i < end; i++)
			{
				GameData.FriendRankData friend = data[i] as GameData.FriendRankData;
				GameObject item = AddRow(itemPrefab);
				bool isRank = (s == 0);

				item.transform.FindChild("Label_RankCount").GetComponent<UILabel>().text = (i - start + 1).ToString();
				item.transform.FindChild("Label_RankCount").gameObject.SetActive(isRank);
				item.transform.FindChild("Label_BingoCount").GetComponent<UILabel>().text = friend.bingo.ToString();
				item.transform.FindChild("Label_BingoCount").gameObject.SetActive(isRank);
				item.transform.FindChild("Label_Name").GetComponent<UILabel>().text = Util.GetLimitStringByByte(friend.nickname, 18);
				item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = (friend.userId == FB.UserId) ? "01[common]_05_list-box_bg_me" : "01[common]_05_list-box_bg_other";

				UITexture picture = item.transform.FindChild("Picture").GetComponent<UITexture>();
				picture.gameObject.SetActive(false);
				if (!string.IsNullOrEmpty(friend.pictureUrl))
					UserProfileUpdater.Instance.AddUserInfo(new UserProfileUpdater.UserProfileInfo(friend.pictureUrl, picture, mRows.Count - 1, i));
			}
		}
	}

	/// <summary>
	/// Every row is built up front, so a row leaving the view needs nothing here; its behaviour
	/// already turned its collider off.
	/// </summary>
	public void ItemIsInvisible(int itemNumber)
	{
	}

	private GameObject AddRow(GameObject prefab)
	{
		GameObject row = NGUITools.AddChild(gameObject, prefab);
		row.transform.localPosition = new Vector3(0, -(23 + (mRows.Count * 47)), 0);

		InfiniteBaseBehavior behavior = row.GetComponent<InfiniteBaseBehavior>();
		if (behavior == null)
			behavior = row.AddComponent<InfiniteSectionBehavior>();
		behavior.listPopulator = this;
		behavior.panel = GetComponent<UIPanel>();
		behavior.mBackground = row.transform.FindChild("Background").GetComponent<UISprite>();
		behavior.itemNumber = mRows.Count;

		mRows.Add(row);
		return row;
	}
}
