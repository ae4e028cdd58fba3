using System.Linq;
using Xunit;

// A row type for a table given as text; MgrTable files each table under Type.ToString().
public class TsvRow
{
	public int id;
	public string key;
	public float rate;
	public string tags;
	public string[] tagArray;

	public void OnData() { tagArray = tags.Split('|'); }

	// A nested row type, whose full name is not its short name.
	public class Nested
	{
		public int id;
	}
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
	public void NestedRowTypesAreFoundAfterAddTableAndAddRow()
	{
		MgrTable.m_listTable.Remove(typeof(TsvRow.Nested).ToString());
		MgrTable.AddTable<TsvRow.Nested>("id\n4\n5");
		MgrTable.AddRow(new TsvRow.Nested { id = 6 });
		MgrTable.AddRow(new TsvRow.Nested { id = 7 });

		Assert.Equal(new[] { 4, 5, 6, 7 }, MgrTable.GetList<TsvRow.Nested>().Select(r => r.id));
		Assert.Equal(5, MgrTable.GetValue<TsvRow.Nested>("id", "5").id);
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
