using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 7-16 (shared/jobs.md), each in a saved mine made for it; cells are numbered row * 50 + x - 1.
public class MineTests : Play
{
	const string Lantern = "tap 85 85", ShortElevator = "tap 85 245", LongElevator = "tap 85 405";
	const string Ladder = "tap 1195 85", Dynamite = "tap 1195 245", Teleport = "tap 1195 405";

	static float Highest(int frames)
	{
		// Starts from the current height, so a jump that never rises returns it.
		float top = At.y;
		for (int i = 0; i < frames; i++)
		{
			Do("wait 1");
			top = Math.Max(top, At.y);
		}
		return top;
	}

	// A hole three wide and one deep at x=14-16: walls stop the miner, he jumps only from the ground, and up the step.
	void MoveInTheHole(string right, string left, string jump)
	{
		LoadMine(new[] { 13, 5, 14, 5, 15, 5 });
		// N is the frame count, so one routine serves hold and key commands; the jump is passed
		// whole.
		Do(right.Replace("N", "120"));
		// Stopped by the grass wall at x=17.
		Assert.InRange(At.x, 16.1f, 16.27f);
		Assert.Equal(-0.47f, At.y, 2);
		Do(left.Replace("N", "20"));
		Assert.InRange(At.x, 14.9f, 15.1f);
		// The second jump comes in the air and must not lift him again.
		Do(jump, "wait 5", jump);
		// Peak above the hole floor at -0.47.
		Assert.InRange(Highest(40) + 0.47f, 1.2f, 1.5f);
		Do("wait 20", jump, right.Replace("N", "30"), "wait 25");
		Assert.True(At.x > 16.6f);
		Assert.Equal(0.53f, At.y, 2);
	}

	[Fact]
	public void TouchAreasMoveAndJump()
	{
		MoveInTheHole("hold " + Right + " N", "hold " + Left + " N", "tap " + Jump);
		// The mine's right side stops him.
		Do("hold " + Right + " 600");
		Assert.InRange(At.x, 50.1f, 50.27f);
		Assert.Equal(0.53f, At.y, 2);
	}

	[Fact]
	public void KeysMoveAndJump() { MoveInTheHole("key Right N", "key Left N", "key Jump 1"); }

	[Fact]
	public void MiningByTapAndKeyFillsTheBagAndRockAndTheStoreFloorRefuse()
	{
		// Tin under x=20, rock beside it at x=21, coal below the tin; the bag has room for one ore.
		LoadMine(new[] { 19, 3, 20, 2, 69, 6 }, new[] { 0, 1 });
		// Over the store at x=10 nothing is mined.
		Do(BrickBelow, "wait 60");
		Assert.NotNull(BrickAt(10, 0));
		Assert.False(Miner.mining);
		Do("hold " + Right + " 167", BrickBelow, "wait 45");
		Assert.True(Miner.mining);
		Assert.NotNull(BrickAt(20, 0));
		// Still there after 45 frames, gone after 55.
		Do("wait 10");
		Assert.Null(BrickAt(20, 0));
		// Cell 19 is dug (5), one tin in slot 3, no room left in slot 0.
		Assert.Equal(new[] { 5, 1, 0 }, new[] { Spawner.map[19], Spawner.Inventory[3], Spawner.Inventory[0] });
		Assert.Contains("screen Mined:3", output.ToString());
		Assert.Equal("FL(Clone)", BrickAt(21, 0).current_obj.name);
		Do("wait 30", BrickRight, "wait 5");
		Assert.False(Miner.mining);
		Assert.NotNull(BrickAt(21, 0));
		// The settings screen's buttons over the coal below mine nothing.
		Do(Settings, "tap 640 450", No, "tap 640 600");
		Assert.False(Miner.mining);
		Do("key Down 55");
		// With the bag full the coal is dug but not kept.
		Assert.Equal(new[] { 5, 0 }, new[] { Spawner.map[69], Spawner.Inventory[6] });
		// Under the grass at x=19, mined into the open above, the keys still walk him.
		Do("key Left 60", "key Up 60");
		Assert.Equal(5, Spawner.map[18]);
		float x = At.x;
		Do("key Right 30");
		Assert.True(At.x > x);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void InventoryBarSlidesThePanelAwayFromTheStore()
	{
		Do(NewGame, "wait 30", "tap 640 31", "wait 30");
		Assert.False(Spawner.inventory_open);
		Do("hold " + Left + " 60", "tap 640 31", "wait 30");
		Assert.True(Spawner.inventory_open);
		string screen = Screen();
		Assert.Contains("Box (740, 460, 150, 50) \"0 / 20\"", screen);
		Assert.Contains("Box (300, 460, 150, 50) \"Money: 0\"", screen);
		Assert.Contains("Box (470, 300, 112, 50) \"5\"", screen);
		Assert.Contains("Box (315, 400, 112, 50) \"0\"", screen);
		Do("tap 640 481", "wait 30");
		Assert.False(Spawner.inventory_open);
	}

	[Fact]
	public void StoreSellsAndSellsEachItemWhileTheMoneyLasts()
	{
		// Free room 17 and three ores, so selling brings slot 0 back to 20.
		LoadMine(inventory: new[] { 0, 17, 3, 2, 4, 1, 19, 35 }, money: 2000);
		Do("tap 640 495");
		Assert.True(Miner.store_open);
		Do("tap 484 180", "wait 1");
		Assert.Equal(new[] { 2035, 0, 0, 20 }, new[] { Spawner.money, Spawner.Inventory[3], Spawner.Inventory[4], Spawner.Inventory[0] });
		Do("tap 625 180", "tap 770 180", "tap 484 290", "tap 625 290", "tap 770 290", "tap 484 405", "tap 625 405", "tap 770 405");
		Assert.Equal(2035 - 855, Spawner.money);
		Assert.Equal(new[] { 6, 6, 1, 1, 1, 1, 25, 25, 25 }, new[] { Spawner.Inventory[13], Spawner.Inventory[12], Spawner.Inventory[16], Spawner.Inventory[15],
			Spawner.Inventory[18], Spawner.Inventory[14], Spawner.max_inventory, Spawner.Inventory[0], Spawner.Inventory[17] });
		Assert.Equal(4f, Spawner.pickaxe_strength);
		Do("tap 770 405");
		Assert.Equal(4f, Spawner.pickaxe_strength);
		// Five of six buys go through: 1180 less 1000 leaves 180, short of a sixth at 200.
		for (int i = 0; i < 6; i++) Do("tap 484 290");
		Assert.Equal(new[] { 6, 180 }, new[] { Spawner.Inventory[16], Spawner.money });
		Do("tap 705 515");
		Assert.False(Miner.store_open);
	}

	[Fact]
	public void LanternLightsTheBricksNearIt()
	{
		// 97 lanterns saved far off fill the scene's 100 places but one, which Brick_Control needs empty to stop.
		LoadMine(lanterns: string.Concat(Enumerable.Repeat("40015", 97)));
		Brick_Control near = BrickAt(10, -1), far = BrickAt(10, -8);
		Assert.Equal(0, near.current_obj.renderer.material.color.r);
		Do(Lantern, "wait 1");
		// Index 99 is the new lantern, after the 99 loaded.
		Assert.Equal(new Vector3(10, 1.1f, 0.4f).ToString(), Miner.laterns[99].position.ToString());
		Assert.Equal(4, Spawner.Inventory[12]);
		// 0.5 - 2 / 4.5 * 0.5 is about 0.2778, compared to four places.
		Assert.Equal(0.5f - 2 / 4.5f * 0.5f, near.current_obj.renderer.material.color.r, 4);
		Assert.Equal(0, far.current_obj.renderer.material.color.r);
		// One more, then saved and loaded again: all 101 are placed.
		Do(Lantern, Settings, "tap 640 300", "wait 160", Settings, "tap 640 450", Yes, "wait 2", LoadGame, "wait 30");
		Assert.Equal(101, Miner.latern_on);
		Assert.Equal(new Vector3(10, 1, 0.4f).ToString(), Miner.laterns[100].position.ToString());
	}

	[Fact]
	public void LadderIsPlacedUndergroundAndClimbed()
	{
		LoadMine(new[] { 19, 5, 69, 5, 119, 5 });
		// At the store the ladder is refused and the count stays 5.
		Do(Ladder);
		Assert.Equal(5, Spawner.Inventory[13]);
		Do("hold " + Right + " 167", "wait 60", Ladder, "wait 1", Ladder, "wait 1");
		Assert.Equal(new Vector3(20, -2.03f, 0.4f).ToString(), Miner.Ladders[0].position.ToString());
		// Two taps at one spot place one ladder.
		Assert.Equal(4, Spawner.Inventory[13]);
		Assert.True(Miner.on_ladder);
		Do("hold " + Up + " 30", Ladder, "wait 1");
		Assert.Equal(-1.57f, At.y, 1);
		Assert.Equal(new Vector3(20, -1.03f, 0.4f).ToString(), Miner.Ladders[1].position.ToString());
		Do("hold " + Down + " 10");
		Assert.Equal(-1.87f, At.y, 1);
	}

	[Fact]
	public void ElevatorsDrillTheirShaftAndTheirPlatformRides()
	{
		LoadMine(inventory: new[] { 15, 1, 16, 1 });
		Do(ShortElevator);
		Assert.Equal(1, Spawner.Inventory[15]);
		Do("hold " + Right + " 167", ShortElevator, "wait 60");
		Assert.Equal(new Vector3(20, 1, 0).ToString(), Miner.Short_Ele[0].position.ToString());
		// Rows 0-4 at x=20 are dug, row 5 is left: five cells.
		for (int row = 0; row < 6; row++) Assert.Equal(row < 5 ? 5 : 0, Spawner.map[row * 50 + 19]);
		Assert.True(Miner.on_elevator);
		Do("hold " + Down + " 60");
		Assert.InRange(At.y, -2.5f, -1);
		Do("hold " + Up + " 60");
		Assert.Equal(0.53f, At.y, 1);
		// The Down key on the platform mines nothing and throws nothing.
		Do("key Down 5");
		Assert.DoesNotContain("Exception", output.ToString());
		// Off the platform and one row down beside it, the platform comes down to the miner.
		Do("hold " + Left + " 20", BrickBelow, "wait 100");
		Assert.Equal(-0.47f, At.y, 2);
		Assert.Equal(-0.5f, GameObject.Find("Elevator_Platform").transform.position.y, 1);
		Do(LongElevator, "wait 100");
		// Rows 1-10 at x=19 are dug, row 11 is left.
		for (int row = 1; row < 12; row++) Assert.Equal(row < 11 ? 5 : 0, Spawner.map[row * 50 + 18]);
	}

	[Fact]
	public void DynamiteClearsTheBricksWithinTwo()
	{
		LoadMine(inventory: new[] { 14, 2 });
		Do(Dynamite);
		Assert.Equal(2, Spawner.Inventory[14]);
		Do("hold " + Right + " 167", Dynamite, "wait 140");
		// Not yet blown after 140 frames; blown by 160.
		Assert.Equal(1, Spawner.map[19]);
		Do("wait 20");
		// Dug: x=19-21 on row 0 and x=20 below; kept: x=18 and x=19 on row 1; one stick left.
		Assert.Equal(new[] { 5, 5, 5, 5, 1, 0, 1 }, new[] { Spawner.map[19], Spawner.map[18], Spawner.map[20], Spawner.map[69], Spawner.map[17], Spawner.map[68], Spawner.Inventory[14] });
	}

	[Fact]
	public void TeleportTakesTheMinerUpWithAFullBag()
	{
		// A shaft two deep at x=22; he teleports from beside its wall while digging it, more than 10 from the surface.
		LoadMine(new[] { 21, 5, 71, 5 }, new[] { 0, 0, 3, 20, 18, 1 });
		Do("hold " + Right + " 230", BrickRight);
		Assert.Equal(-1.47f, At.y, 2);
		Assert.True(Miner.mining);
		Do(Teleport, "wait 30");
		Assert.Equal(10, At.x, 2);
		Assert.Equal(0.53f, At.y, 2);
		// The teleport is used up and the tin is kept.
		Assert.Equal(new[] { 0, 20 }, new[] { Spawner.Inventory[18], Spawner.Inventory[3] });
		Do("hold " + Right + " 60");
		Assert.True(At.x > 12.5f);
		Do("hold " + Left + " 60");
		Assert.True(At.x < 10.5f);
	}

	[Fact]
	public void RockFallsWhenUndercutAndCrushesTheMiner()
	{
		// Rocks at x=20 and x=22 on row 1, beside a shaft three deep at x=21.
		LoadMine(new[] { 69, 2, 71, 2, 20, 5, 70, 5, 120, 5 }, new[] { 0, 18, 3, 2 });
		Do("hold " + Right + " 183", "wait 40", "hold " + Left + " 15", BrickLeft, "wait 130");
		// The cell at x=20 row 2 was mined and the rock above fell into it.
		Assert.Equal(new[] { 5, 2 }, new[] { Spawner.map[69], Spawner.map[119] });
		Assert.True(BrickAt(20, -2).rock);
		Do("hold " + Right + " 15", BrickRight, "wait 55", "hold " + Right + " 13", "wait 60");
		Assert.Equal(10, At.x, 2);
		// Crushed: sent to x=10, ores lost, free room back to 20.
		Assert.Equal(new[] { 20, 0 }, new[] { Spawner.Inventory[0], Spawner.Inventory[3] });
		Assert.Contains("Check_Crush", Screen());
	}
}
