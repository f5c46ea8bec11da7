using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene in a folder of its own and drives it with the example's commands.
public abstract class Play : IDisposable
{
	readonly TextWriter console = Console.Out, errors = Console.Error;
	readonly string folder = Path.Combine(Path.GetTempPath(), "miner-" + Guid.NewGuid());
	protected readonly StringWriter output = new StringWriter();

	// Touch places, GUI pixels from the top left (shared/scene.md); the brick taps are the cells beside the miner.
	protected const string NewGame = "tap 640 335", LoadGame = "tap 640 485", Settings = "tap 207 47", Yes = "tap 465 600", No = "tap 815 600";
	protected const string Right = "960 650", Left = "55 650", Jump = "1170 650", Up = "1035 235", Down = "1035 395";
	protected const string BrickRight = "tap 712 360", BrickLeft = "tap 568 360", BrickBelow = "tap 640 432";

	/// <summary>
	/// The engine and adsManager are static, so each test resets them; tests run one at a time for
	/// that and for the shared current directory.
	/// </summary>
	protected Play()
	{
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		Console.SetOut(output);
		Console.SetError(output);
		Engine.Reset();
		adsManager.instance = null;
		adsManager.startUp = true;
		Game.Start();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Console.SetError(errors);
		// Leave the folder before deleting it; Windows will not delete the current directory.
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(folder, true);
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Game.Command(command);
	}

	protected static string Screen() { return Game.Command("screen"); }
	/// <summary>
	/// Looked up on each use, so after a scene reload these give the new objects.
	/// </summary>
	protected static spawn_map_v2 Spawner { get { return GameObject.Find("Spawner").GetComponent<spawn_map_v2>(); } }
	protected static Player_Control_v2 Miner { get { return GameObject.Find("Player_Control").GetComponent<Player_Control_v2>(); } }
	protected static Vector3 At { get { return Miner.transform.position; } }

	// Writes a save (grass on row 0, dirt below, then the cells given as brick_num, id pairs) and loads it from the menu.
	// The bag holds 20 with 5 lanterns and 5 ladders, unless inventory gives slot, count pairs.
	protected static void LoadMine(int[] cells = null, int[] inventory = null, int money = 0, string ladders = "", string lanterns = "", string elevators = "")
	{
		int[] map = new int[10000], bag = new int[20];
		for (int i = 0; i < 50; i++) map[i] = 1;
		for (int i = 0; cells != null && i < cells.Length; i += 2) map[cells[i]] = cells[i + 1];
		// Slot, count pairs; slot 0 is the free room.
		int[] counts = { 0, 20, 12, 5, 13, 5, 17, 20, 19, 10 };
		for (int i = 0; i < counts.Length; i += 2) bag[counts[i]] = counts[i + 1];
		// Given counts replace the defaults, not add to them.
		for (int i = 0; inventory != null && i < inventory.Length; i += 2) bag[inventory[i]] = inventory[i + 1];
		StringBuilder save = new StringBuilder(), inv = new StringBuilder();
		// Two digits per cell; an id over 99 would shift every later cell.
		foreach (int cell in map) save.Append(cell.ToString("00"));
		for (int slot = 0; slot < 20; slot++) for (int n = 0; n < bag[slot]; n++) inv.Append(slot.ToString("00"));
		PlayerPrefs.SetString("Save", save.ToString());
		PlayerPrefs.SetString("Save_Inv", inv.ToString());
		PlayerPrefs.SetInt("Save_Money", money);
		PlayerPrefs.SetString("Save_Ladders", ladders);
		PlayerPrefs.SetString("Save_Lanterns", "0400116001" + lanterns);
		PlayerPrefs.SetString("Save_Short_Elevators", elevators);
		PlayerPrefs.SetInt("Saved", 1);
		// Loads from the main menu's button, so call it before leaving the menu.
		Do(LoadGame, "wait 30");
	}

	// The brick in the cell at x, y, found by a ray from in front of it.
	protected static Brick_Control BrickAt(int x, int y)
	{
		// Row r lies at y = -r.
		RaycastHit hit;
		return Physics.Raycast(new Vector3(x, y, -5), new Vector3(0, 0, 1), out hit) ? hit.transform.GetComponent<Brick_Control>() : null;
	}
}
