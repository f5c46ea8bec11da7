// The host's part: builds the "Game" scene in code (shared/scene.md) and plays its frames from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game
{
	static void Main()
	{
		Start();
		// Reads commands until the input ends or the game quits; Application.Quit sets
		// Engine.quit, so an "exit" tap stops the loop after the command that made it.
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Console.Write(Command(line));
	}

	public static void Start()
	{
		// Fixes number parsing and the positions printed by "screen" to the invariant format,
		// whatever the machine's culture; the frame thread that Engine.Frame creates later starts
		// with this culture too.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		// Application.LoadLevel("Game") only sets Engine.level; at the end of that frame
		// Engine.Step clears the scene and calls this builder again.
		Engine.scenes["Game"] = Build;
		Build();
	}

	// tap X Y | hold X Y N | key NAME N | wait N | screen; X,Y are GUI pixels from the top left.
	public static string Command(string line)
	{
		// Removing empty entries lets runs of spaces count as one, and a blank line gives no
		// words.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return "";
		// What each command takes after its name (f a number, i a whole number, s a name); a command that lacks it is not run.
		string takes = word[0] == "tap" ? "ff" : word[0] == "hold" ? "ffi" : word[0] == "key" ? "si" : word[0] == "wait" ? "i" : "";
		// Checks each argument the command takes; a missing or unparsable one reruns the command
		// as "?", which falls to the help text. For example "hold 10 20" takes "ffi", finds no
		// third word and prints the help. An "s" argument only has to be present, and extra words
		// are ignored.
		for (int i = 0; i < takes.Length; i++)
			if (i + 1 >= word.Length || takes[i] == 'f' && !float.TryParse(word[i + 1], out _) || takes[i] == 'i' && !int.TryParse(word[i + 1], out _)) return Command("?");
		switch (word[0])
		{
			case "tap":
				// A tap is one frame holding one touch in the Ended phase, the only phase
				// GUI.Button counts as a press.
				Touch(float.Parse(word[1]), float.Parse(word[2]), TouchPhase.Ended);
				break;
			case "hold":
				// N frames at one point: Began first, Stationary between, Ended last. For example
				// N=3 gives Began, Stationary, Ended. With N=1 the Ended test comes first, so it
				// acts as a tap, and N of zero or less runs no frame.
				for (int i = 1, n = int.Parse(word[3]); i <= n && !Engine.quit; i++)
					Touch(float.Parse(word[1]), float.Parse(word[2]), i == n ? TouchPhase.Ended : i == 1 ? TouchPhase.Began : TouchPhase.Stationary);
				break;
			case "key":
				// The name is held for N frames, then shown as released for exactly one frame, so
				// GetButtonUp sees it once; Clear drops every held name, not just this one.
				Engine.held.Add(word[1]);
				Wait(int.Parse(word[2]));
				Engine.held.Clear();
				Engine.released.Add(word[1]);
				Wait(1);
				Engine.released.Clear();
				break;
			case "wait":
				Wait(int.Parse(word[1]));
				break;
			case "screen":
				// Runs no frame: it lists what the last frame's OnGUI drew, since Engine.drawn is
				// cleared at the start of each frame's GUI pass, and then the miner's position.
				StringBuilder screen = new StringBuilder();
				foreach (string drawn in Engine.drawn) screen.AppendLine(drawn);
				return screen.AppendLine("Player_Control " + GameObject.Find("Player_Control").transform.position).ToString();
			default:
				// Also the reply to any malformed command, through Command("?").
				return "commands: tap X Y, hold X Y N, key NAME N, wait N, screen\n";
		}
		return "";
	}

	static void Touch(float x, float y, TouchPhase phase)
	{
		// Commands measure Y from the top, Input from the bottom, so Y is flipped against the
		// 720-pixel height: "tap 640 300" becomes a touch at y 420, and GUI.Pressed flips it back
		// to 300 to test a Rect. The touch lasts one frame.
		Engine.touches.Add(new Touch { position = new Vector2(x, Screen.height - y), phase = phase });
		Wait(1);
		Engine.touches.Clear();
	}

	static void Wait(int frames)
	{
		// Stops early once the game quits, so commands queued after an exit run no frames.
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
	}

	static GameObject Make(string name, Vector3 position, Transform parent, bool prefab)
	{
		// A prefab is a template that takes no part in the frames, while a new GameObject is live.
		GameObject o = prefab ? Engine.Prefab(name) : new GameObject(name);
		o.transform.parent = parent;
		o.transform.position = position;
		return o;
	}

	static BoxCollider Box(GameObject o, Vector3 center, Vector3 size)
	{
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		return box;
	}

	// Blank placeholders named after their fields, for every texture and style the script shows.
	static void Placeholders(object script)
	{
		// Every public Texture field gets a texture named after the field, so the GUI lines from
		// "screen" show field names. Any value already in these fields is overwritten. Array
		// fields such as Tut_Screens don't match the Texture type and are filled separately.
		foreach (FieldInfo field in script.GetType().GetFields())
			if (field.FieldType == typeof(Texture)) field.SetValue(script, new Texture { name = field.Name });
			else if (field.FieldType == typeof(GUIStyle)) field.SetValue(script, new GUIStyle());
	}

	/// <summary>
	/// One ore prefab: id 1 is grass, 2 rock, and ids 3 and up drop an item.
	/// </summary>
	static Transform Brick(string name, int id, Material material, Dictionary<string, Transform> faces)
	{
		GameObject brick = Engine.Prefab(name);
		brick.AddComponent<BoxCollider>();
		Brick_Control control = brick.AddComponent<Brick_Control>();
		control.brick_id = id;
		control.advance_mesh = true;
		control.obj_material = material;
		control.drop_item = id >= 3;
		control.rock = id == 2;
		control.grass = id == 1;
		// Each face name must be a public field of Brick_Control, or GetField returns null and
		// SetValue throws.
		foreach (KeyValuePair<string, Transform> face in faces) typeof(Brick_Control).GetField(face.Key).SetValue(control, face.Value);
		return brick.transform;
	}

	// An empty root; its drill clears the shaft below it, and its platform rides the shaft.
	// The drill sits behind the platform and the miner (z 0.4), so that it meets only the bricks.
	static Transform Elevator(string name, int length)
	{
		GameObject root = Engine.Prefab(name);
		GameObject drill = Make("Elevator_Miner", new Vector3(0, 0, 0.4f), root.transform, true);
		drill.AddComponent<Rigidbody>();
		Box(drill, new Vector3(), new Vector3(0.6f, 0.6f, 0.2f));
		Elevator_Miner miner = drill.AddComponent<Elevator_Miner>();
		miner.drop = true;
		miner.drop_height = length;
		GameObject platform = Make("Elevator_Platform", new Vector3(0, -0.5f, 0), root.transform, true);
		// The platform has no gravity, and it takes the same length as the drill's drop_height (5
		// or 10 from Build).
		platform.AddComponent<Rigidbody>().useGravity = false;
		Box(platform, new Vector3(0, 0.05f, 0), new Vector3(0.98f, 0.1f, 0.4f));
		platform.AddComponent<Elevator_Platform>().Total_Length = length;
		return root.transform;
	}

	public static void Build()
	{
		// One material is shared by every brick prefab.
		Material material = new Material { name = "obj_material" };
		Dictionary<string, Transform> faces = new Dictionary<string, Transform>();
		// Sixteen face prefabs, each with a Renderer, keyed by name and handed to every brick.
		foreach (string face in new[] { "F", "FR", "FL", "FT", "FB", "FRL", "FTB", "FRT", "FLT", "FRB", "FLB", "FLRT", "FLRB", "FLRBT", "FRTB", "FLTB" })
		{
			GameObject o = Engine.Prefab(face);
			o.AddComponent<Renderer>();
			faces[face] = o.transform;
		}
		GameObject ladder = Engine.Prefab("Ladder");
		Box(ladder, new Vector3(), new Vector3(1, 1, 0.2f)).isTrigger = true;
		Transform lantern = Engine.Prefab("Lantern").transform;
		Transform shortElevator = Elevator("Short_Elevator", 5), longElevator = Elevator("Long_Elevator", 10);
		Dynamyte_Control dynamyte = Engine.Prefab("Dynamyte").AddComponent<Dynamyte_Control>();
		dynamyte.Expolsion = Engine.Prefab("Expolsion").transform;

		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
		new GameObject("adsManager").AddComponent<adsManager>();

		spawn_map_v2 spawner = new GameObject("Spawner").AddComponent<spawn_map_v2>();
		// The miner's live root at (10, 1); the Player model and the camera are its children, so
		// they follow it.
		GameObject playerC = Make("Player_Control", new Vector3(10, 1, 0), null, false);
		playerC.AddComponent<Rigidbody>();
		Box(playerC, new Vector3(0, 0.47f, 0), new Vector3(0.46f, 1, 0.4f));
		Player_Control_v2 miner = playerC.AddComponent<Player_Control_v2>();
		GameObject player = Make("Player", new Vector3(10, 1.47f, 0), playerC.transform, false);
		player.AddComponent<Animation>();
		Camera camera = Make("Main Camera", new Vector3(10, 1.47f, -10), playerC.transform, false).AddComponent<Camera>();
		camera.orthographic = true;
		Transform store = Make("Store", new Vector3(10, 1, 0), null, false).transform;
		// The mine's edges: its sides, from the floor to well above the surface, and its floor, as deep as the miner's box.
		Box(Make("Left_Edge", new Vector3(0, -4.75f, 0), null, false), new Vector3(), new Vector3(1, 29.5f, 0.4f));
		Box(Make("Right_Edge", new Vector3(51, -4.75f, 0), null, false), new Vector3(), new Vector3(1, 29.5f, 0.4f));
		Box(Make("Floor", new Vector3(25.5f, -20, 0), null, false), new Vector3(), new Vector3(52, 1, 0.4f));
		GameObject selector = new GameObject("Selector");
		Brick_Select select = selector.AddComponent<Brick_Select>();
		select.Selector = selector.transform;
		select.spawner = spawner.transform;
		select.PlayerC = playerC.transform;

		// 10,000 map cells and 20 inventory slots; the cost table below writes slots 3 to 19.
		spawner.map = new int[10000];
		spawner.Inventory = new int[20];
		spawner.Inventory_Cost = new int[20];
		// Pairs of inventory slot and cost; slot 3 costs 10 and slot 19 costs 250, and unlisted
		// slots keep cost 0.
		int[] costs = { 3, 10, 4, 15, 6, 5, 7, 25, 8, 40, 9, 60, 10, 100, 11, 150, 12, 20, 13, 10, 14, 50, 15, 100, 16, 200, 17, 150, 18, 75, 19, 250 };
		for (int i = 0; i < costs.Length; i += 2) spawner.Inventory_Cost[costs[i]] = costs[i + 1];
		spawner.dirt = Brick("dirt", 0, material, faces);
		spawner.grass = Brick("grass", 1, material, faces);
		spawner.rock = Brick("rock", 2, material, faces);
		spawner.tin = Brick("tin", 3, material, faces);
		spawner.copper = Brick("copper", 4, material, faces);
		// Id 5 goes to the empty prefab, which has Empty in place of Brick_Control.
		spawner.empty = Engine.Prefab("empty").AddComponent<Empty>().transform;
		spawner.coal = Brick("coal", 6, material, faces);
		spawner.iron = Brick("iron", 7, material, faces);
		spawner.quartz = Brick("quartz", 8, material, faces);
		spawner.silver = Brick("silver", 9, material, faces);
		spawner.gold = Brick("gold", 10, material, faces);
		spawner.cobalt = Brick("cobalt", 11, material, faces);
		spawner.emerald = Brick("emerald", 12, material, faces);
		spawner.platuim = Brick("platuim", 13, material, faces);
		spawner.diamond = Brick("diamond", 14, material, faces);
		spawner.Player = player.transform;
		spawner.PlayerC = playerC.transform;
		spawner.Ladder_Prefab = ladder.transform;
		spawner.Lantern_Prefab = lantern;
		spawner.Long_Elevator_Prefab = longElevator;
		spawner.Short_Elevator_Prefab = shortElevator;
		Placeholders(spawner);
		// Filled after Placeholders, which skips array fields.
		spawner.Tut_Screens = new Texture[4];
		for (int i = 0; i < 4; i++) spawner.Tut_Screens[i] = new Texture { name = "Tut_Screens[" + i + "]" };

		miner.spawner = spawner.transform;
		miner.player_animation = player.transform;
		miner.store = store;
		miner.lantern = lantern;
		miner.ladder = ladder.transform;
		miner.short_elevator = shortElevator;
		miner.long_elevator = longElevator;
		miner.dynamyte = dynamyte.transform;
		miner.teleport_prefab = Engine.Prefab("Teleport").transform;
		// 100 slots per kind; the two lanterns placed here at x 4 and 16 are live objects, and
		// latern_on = 2 counts them as the slots in use.
		miner.laterns = new Transform[100];
		miner.Ladders = new Transform[100];
		miner.Long_Ele = new Transform[100];
		miner.Short_Ele = new Transform[100];
		miner.laterns[0] = Make("Lantern", new Vector3(4, 1.1f, 0.4f), null, false).transform;
		miner.laterns[1] = Make("Lantern", new Vector3(16, 1.1f, 0.4f), null, false).transform;
		miner.latern_on = 2;
		Placeholders(miner);
	}
}
