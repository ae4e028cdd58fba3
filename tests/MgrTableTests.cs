using System.Linq;
using Xunit;

// A row type for a table given as text. Global namespace: MgrTable files a table under
// Type.ToString() and looks it up under Type.Name, which agree only here.
public class TsvRow
{
	public int id;
	public string key;
	public float rate;
	public string tags;
	public string[] tagArray;

	public void OnData() { tagArray = tags.Split('|'); }
}

// MgrTable's tables are static, as are the engine's; keep them out of parallel runs.
[Collection("engine")]
public class MgrTableTests
{
	[Fact]
	public void TsvTextFillsRowsByHeaderNameAndAnswersLookups()
	{
		MgrTable.m_listTable.Remove("TsvRow");
		MgrTable.AddTable<TsvRow>("key\tid\trate\ttags\r\ngold\t1\t1.5\ta|b\r\nsilver\t2\t0.25\tc\r\ngold\t3\t2\td\r\n");
		MgrTable.AddTable<TsvRow>("key\tid\trate\ttags\nlater\t9\t0\tx");

		Assert.Equal(new[] { 1, 2, 3 }, MgrTable.GetList<TsvRow>().Select(r => r.id));
		TsvRow silver = MgrTable.GetValue<TsvRow>("id", "2");
		Assert.Equal(("silver", 0.25f, "c"), (silver.key, silver.rate, silver.tags));
		Assert.Equal(new[] { "a", "b" }, MgrTable.GetValue<TsvRow>("id", "1").tagArray);
		Assert.Null(MgrTable.GetValue<TsvRow>("id", "9"));
		Assert.Equal(new[] { 1, 3 }, MgrTable.GetList<TsvRow>("key", "gold").Select(r => r.id));
		Assert.Equal(3, MgrTable.GetValueByFields<TsvRow>(new[] { "key", "rate" }, new[] { "gold", "2" }).id);
		Assert.Equal(new[] { 2, 3 }, MgrTable.GetListByValues<TsvRow>("id", new[] { "3", "2" }).Select(r => r.id));
	}

	[Fact]
	public void GameTablesLoadFromResources()
	{
		MgrTable.AddAssetTable<StampTableData>("Tables/StampTableData");
		MgrTable.AddAssetTable<LocaleTableData>("Tables/LocaleTableData");

		StampTableData stamp = MgrTable.GetValue<StampTableData>("index", "1");
		Assert.Equal(("06[gameroom]_stamp_blackwood", 30000, StampAnimationType.COMMON),
			(stamp.markSpriteName_small, stamp.goldPrice, stamp.animationType));
		Assert.Equal(new[] { "1" }, stamp.activeTypeArray);
		Assert.Equal("01[common]_16_flag_JP", LocaleTableData.GetSpriteName("ja_JP"));
		Assert.Equal("01[common]_16_flag_default", LocaleTableData.GetSpriteName("xx_XX"));
	}
}
