/*
 * Drive the game through host commands, then check the menus, saving and loading, the kill and
 * crush screens, ads and analytics. The checks read the spawner's and miner's fields, the printed
 * output and the GUI lines of the last frame. Pairs reads saved strings in two-digit codes, and
 * Printed counts lines in the output. With Time.deltaTime at 0.02 s, 50 frames make one second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 1-6 and 17-19 (shared/jobs.md): the menus, save and load, ads and analytics.
public class MenuTests : Play
{
	/// <summary>
	/// Only two-character pairs at even offsets count, so Pairs("0012", "01") is 0 and
	/// Pairs("001200", "00") is 2; an odd-length string makes the last Substring throw.
	/// </summary>
	static int Pairs(string save, string pair)
	{
		int n = 0;
		for (int i = 0; i < save.Length; i += 2) if (save.Substring(i, 2) == pair) n++;
		return n;
	}

	/// <summary>
	/// Split leaves one more piece than there are matches: "a x b x" split on "x" gives three
	/// pieces, so two.
	/// </summary>
	int Printed(string text) { return output.ToString().Split(text).Length - 1; }

	[Fact]
	public void NewGameDigsTheMineAndLandsTheMinerByTheStore()
	{
		Do(NewGame, "wait 1");
		Assert.Contains("loading_bar", Screen());
		Do("wait 30");
		// Row 0, cells 0 to 49, is all grass; the cells below hold only dirt, rock, tin, copper or
		// coal.
		for (int cell = 0; cell < 1000; cell++) Assert.Contains(Spawner.map[cell], cell < 50 ? new[] { 1 } : new[] { 0, 2, 3, 4, 6 });
		Assert.NotNull(BrickAt(50, -19));
		Assert.Null(BrickAt(50, -20));
		Assert.Equal(10, At.x, 2);
		Assert.Equal(0.53f, At.y, 2);
		Assert.Equal(new[] { 20, 5, 5 }, new[] { Spawner.Inventory[0], Spawner.Inventory[12], Spawner.Inventory[13] });
	}

	[Fact]
	public void SaveWritesTheMineAndTheGameGoesOn()
	{
		Do(NewGame, "wait 30", Settings, "tap 640 300", "wait 1");
		Assert.Contains("Check_Save", Screen());
		Assert.Equal(1, PlayerPrefs.GetInt("Saved"));
		string save = PlayerPrefs.GetString("Save"), inventory = PlayerPrefs.GetString("Save_Inv");
		// Two digits for each of the 10,000 cells, of which the first 1,000 are checked.
		Assert.Equal(20000, save.Length);
		for (int cell = 0; cell < 1000; cell++) Assert.Equal(Spawner.map[cell], int.Parse(save.Substring(cell * 2, 2)));
		Assert.Equal(new[] { 20, 5, 5, 20, 10 }, new[] { Pairs(inventory, "00"), Pairs(inventory, "12"), Pairs(inventory, "13"), Pairs(inventory, "17"), Pairs(inventory, "19") });
		// The two lanterns Build places at x 4 and 16.
		Assert.Equal("04-0116-01", PlayerPrefs.GetString("Save_Lanterns"));
		Do("wait 155");
		Assert.DoesNotContain("Check_Save", Screen());
		Assert.Contains("Lantern_Texture", Screen());
		Assert.Equal(new[] { 20, 5, 5, 20, 10 }, new[] { Spawner.Inventory[0], Spawner.Inventory[12], Spawner.Inventory[13], Spawner.Inventory[17], Spawner.Inventory[19] });
	}

	[Fact]
	public void LoadBringsTheSavedMineBackAndIsRefusedWithNoSave()
	{
		Do(LoadGame, "wait 5");
		Assert.True(Spawner.main_menu);
		// A shaft at x=17 with a ladder and a lantern in it, a short elevator over a dug shaft at x=25, and one on the grass at x=20.
		LoadMine(new[] { 16, 5, 66, 5, 116, 5, 74, 5, 124, 5, 174, 5, 224, 5, 274, 5, 324, 5 },
			new[] { 0, 23, 3, 2, 15, 1, 17, 25, 19, 15 }, 480, "17002", "17002", "2500120-01");
		Assert.Contains("screen Loaded Game", output.ToString());
		// The second round checks the same state after saving that loaded game, returning to the
		// menu and loading once more.
		for (int round = 0; round < 2; round++)
		{
			Assert.Equal(new[] { 5, 5, 5, 1 }, new[] { Spawner.map[16], Spawner.map[66], Spawner.map[116], Spawner.map[17] });
			Assert.Null(BrickAt(17, -1));
			Assert.Equal(new Vector3(17, -2.03f, 0.4f).ToString(), Miner.Ladders[0].position.ToString());
			Assert.Equal(new Vector3(17, -2, 0.4f).ToString(), Miner.laterns[2].position.ToString());
			Assert.Equal(new Vector3(25, -1, 0).ToString(), Miner.Short_Ele[0].position.ToString());
			Assert.Equal(new Vector3(20, 1, 0).ToString(), Miner.Short_Ele[1].position.ToString());
			Assert.Equal(new[] { 1, 2, 3 }, new[] { Miner.ladder_num, Miner.Short_num, Miner.latern_on });
			Assert.Equal(new[] { 480, 23, 2, 1, 25 }, new[] { Spawner.money, Spawner.Inventory[0], Spawner.Inventory[3], Spawner.Inventory[15], Spawner.max_inventory });
			Assert.Equal(1.5f, Spawner.pickaxe_strength);
			// Saved again, the scene is reloaded at the main menu and the save loaded once more.
			Do(Settings, "tap 640 300", "wait 160", Settings, "tap 640 450", Yes, "wait 2", LoadGame, "wait 30");
		}
	}

	[Fact]
	public void TutorialGoesForwardAndBackThenReturnsToTheMenu()
	{
		Do("tap 1195 360", "wait 1");
		Assert.Contains("Tut_Screens[0]", Screen());
		Do("tap 1195 360", "tap 1195 360", "tap 75 360", "wait 1");
		Assert.Contains("Tut_Screens[1]", Screen());
		Do("tap 1195 360", "tap 1195 360", "tap 1195 360");
		Assert.DoesNotContain("Tut_Screens", Screen());
		Assert.Contains("Start_New", Screen());
		Do("tap 75 360", "tap 75 360");
		Assert.False(Spawner.In_Tut);
		Assert.Contains("Start_New", Screen());
	}

	[Fact]
	public void ExitEndsTheProgram()
	{
		Do("tap 640 635");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MainMenuAsksAndReloadsTheScene()
	{
		Do(NewGame, "wait 30", Settings, "tap 640 450");
		Assert.Contains("Check_Menu", Screen());
		Do(No, "wait 1");
		Assert.Contains("Kill_YourSelf", Screen());
		Do("tap 640 600", "wait 1");
		Assert.False(Spawner.settings);
		Assert.Contains("Lantern_Texture", Screen());
		spawn_map_v2 before = Spawner;
		Do(Settings, "tap 640 450", Yes, "wait 2");
		// Yes reloads the level, and Build makes a new spawner.
		Assert.NotSame(before, Spawner);
		Assert.True(Spawner.main_menu);
		Assert.Contains("Start_New", Screen());
	}

	[Fact]
	public void KillYourselfLosesTheOresAndShowsTheCrushedScreen()
	{
		LoadMine(inventory: new[] { 0, 17, 3, 3 });
		Do("hold " + Right + " 30", Settings, "tap 640 150", "wait 1");
		Assert.Contains("Check_Kill", Screen());
		Do(No, "wait 1");
		Assert.Contains("Kill_YourSelf", Screen());
		Do("tap 640 150", Yes, "wait 1");
		Assert.Contains("Check_Crush", Screen());
		Assert.Equal(10, At.x, 2);
		Assert.Equal(new[] { 20, 0 }, new[] { Spawner.Inventory[0], Spawner.Inventory[3] });
		Do("wait 155");
		Assert.DoesNotContain("Check_Crush", Screen());
	}

	[Fact]
	public void AdsShowOnTheirTimersWithOneManager()
	{
		Assert.Equal(1, Printed("AdMob: banner"));
		Assert.Equal(1, Printed("interstitial requested"));
		// 745 frames are 14.9 s, with no interstitial yet; 10 more frames reach 15.1 s and show
		// one. 1,500 more frames, 30 s, bring the count to three.
		Do("wait 745");
		Assert.Equal(0, Printed("interstitial shown"));
		Do("wait 10");
		Assert.Equal(1, Printed("interstitial shown"));
		Do("wait 1500");
		Assert.Equal(3, Printed("interstitial shown"));
		// Asked each second: never twice in 45 s, never more than 8 counted, and one more after 225 s.
		List<float> shown = new List<float>();
		// 1,000 one-second steps of 50 frames each.
		for (int second = 0; second < 1000; second++)
		{
			Do("wait 50");
			if (adsManager.instance.displayInterstitialAd()) shown.Add(Time.time);
			Assert.InRange(adsManager.instance.totalAdsShown, 0, 8);
		}
		for (int i = 1; i < shown.Count; i++) Assert.True(shown[i] - shown[i - 1] >= 45);
		Assert.Contains(shown, t => t > 900);
		// Shows at least 45 s apart fit fewer than 1000 / 45, that is 22, times.
		Assert.True(shown.Count < 1000 / 45);
		adsManager manager = adsManager.instance;
		// Rebuilding the scene keeps the same manager, and AdMob init is printed only once.
		Do(NewGame, "wait 30", Settings, "tap 640 450", Yes, "wait 2");
		Assert.Same(manager, adsManager.instance);
		Assert.True(adsManager.instance);
		Assert.Equal(1, Printed("AdMob: init"));
	}

	[Fact]
	public void AnalyticsLogsStartNewGameAndKill()
	{
		Do("wait 1");
		Assert.Contains("screen StartedGame", output.ToString());
		Do(NewGame, "wait 30");
		Assert.Contains("screen Started Game", output.ToString());
		Do(Settings, "tap 640 150");
		Assert.Contains("screen Suicide", output.ToString());
	}
}
