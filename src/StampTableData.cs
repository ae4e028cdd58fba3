using UnityEngine;
using System;

public enum StampAnimationType
{
	COMMON,
	EACH,
	NONE
}

/// <summary>
/// One row of Resources/Tables/StampTableData. MgrTable fills the string and int columns; OnData
/// then splits the "|" lists of activeType/activeValue (parallel, StampAbility numbers and their
/// values) and reads animationTypeName.
/// </summary>
public class StampTableData
{
	public int index;
	public string name;
	public string storeSpriteName;
	public string markSpriteName;
	public string markSpriteName_small;
	public string markSpriteName_collection;
	public string animationPrefix;
	public string animationBack;
	public string animationTypeName;
	public int goldPrice;
	public int exchangeGold_mark;
	public int passiveType_0;
	public int passiveValue_0;
	public int passiveType_1;
	public int passiveValue_1;
	public string activeType;
	public string activeValue;

	public string[] activeTypeArray;
	public string[] activeValueArray;
	public StampAnimationType animationType;

	public void OnData()
	{
		activeTypeArray = activeType.Split('|');
		activeValueArray = activeValue.Split('|');
		animationType = (StampAnimationType)Enum.Parse(typeof(StampAnimationType), animationTypeName);
	}
}
