using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of Resources/Tables/LocaleTableData: a locale code and its flag sprite. The row with
/// locale "default" answers null or unknown codes.
/// </summary>
public class LocaleTableData
{
	public const string DEFAULT_LOCALE = "default";

	public string locale;
	public string spriteName;

	public static string GetSpriteName(string locale)
	{
		LocaleTableData data = null;
		if (!string.IsNullOrEmpty(locale))
			data = MgrTable.GetValue<LocaleTableData>("locale", locale);
		if (data == null)
			data = MgrTable.GetValue<LocaleTableData>("locale", DEFAULT_LOCALE);
		return data != null ? data.spriteName : string.Empty;
	}

	//봇 국기.
	public static string GetRandomSpriteName()
	{
		List<LocaleTableData> list = MgrTable.GetList<LocaleTableData>().FindAll(d => d.locale != DEFAULT_LOCALE);
		if (list.Count == 0)
			return string.Empty;
		return list[Random.Range(0, list.Count)].spriteName;
	}
}
