using UnityEngine;
using Xunit;

// Issue 21: the play screen's and the game room's own rules, in the test's own engine.
public class Issue21Tests
{
	[Fact]
	public void ABotPictureTileAlreadyTakenIsSeenAsTaken()
	{
		var info = new GameData.InGameInfo();
		info.mFakeTextureDatas.Add(new GameData.FakeTextureData("Ana", new Rect(0.069f, 0.1035f, 0.0345f, 0.0345f), "flag_PL"));
		Assert.True(info.AlreadySettingUv(new GameData.FakeTextureData("Kai", new Rect(0.069f, 0.1035f, 0.0345f, 0.0345f), "flag_JP")));
		Assert.False(info.AlreadySettingUv(new GameData.FakeTextureData("Kai", new Rect(0.0345f, 0.1035f, 0.0345f, 0.0345f), "flag_JP")));
	}
}
