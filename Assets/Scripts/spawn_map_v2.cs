/*
 * Builds, saves and reloads a 50-column grid of block prefabs, and draws the menus, loading bar,
 * settings and inventory HUD around it. Update works as a flag-driven state machine: OnGUI buttons
 * set flags such as generate_newmap, load_save, save_game and restart, and the next Update does
 * the work. Map building is split into ten-row batches across frames. The map array, the Inventory
 * array and the ladders, lanterns and elevators listed on Player_Control_v2 are turned into digit
 * strings kept in PlayerPrefs and parsed back on load. Recursive helpers walk these strings and
 * the grid one step per call, sharing cursor fields that the caller must reset first.
 */
using UnityEngine;

[System.Serializable]
public class spawn_map_v2 : MonoBehaviour {
/// <summary>
/// Depth band that selects the ore table in determine_brick. Band 0 is the only band
/// determine_brick_load decodes, and it is the only band in which top-row bricks are moved to layer
/// 8.
/// </summary>
public int chunk;
/// <summary>
/// Last Random.value roll, in the range 0 to 1, compared against the band thresholds.
/// </summary>
public float random_id;
/// <summary>
/// Numeric code of the prefab picked into brick; this value is written into map and later into the
/// save string.
/// </summary>
public int brick_id;
public Transform brick;
public Transform rock;
public Transform dirt;
public Transform grass;
public Transform tin;
public Transform copper;
public Transform empty;
public Transform coal;
public Transform iron;
public Transform quartz;
public Transform silver;
public Transform gold;
public Transform cobalt;
public Transform emerald;
public Transform platuim;
public Transform diamond;
/// <summary>
/// Grid cursor for the recursive builders. brick_sx counts columns from 0 to 50 and is incremented
/// before each spawn, so world x runs from 1 to 50. brick_sy is the row, laid at world y equal to
/// minus the row.
/// </summary>
public int brick_sx;
public int brick_sy;
public int brick_sl;
public bool save_game;
/// <summary>
/// One block code (0 to 19) per grid cell, indexed row*50 + column - 1; for example row 2, column 1
/// is index 100.
/// </summary>
public int[] map;
/// <summary>
/// Count of bricks spawned so far. determine_brick_load reads map at this count, so it matches the
/// cell index only when counting started at zero.
/// </summary>
public int total_bricks;
string save_string = "";
public bool generate_newmap;
public bool load_save;
/// <summary>
/// Read cursor shared by string_int and string_inv: string_on is the character offset of the
/// current two-digit code, and string_length is the length of the string being read.
/// </summary>
public int string_length;
public int string_on;
/// <summary>
/// Per-item counts by code. Index 0 holds free carrying slots, indexes 1 to 11 are priced in
/// Inventory_Cost and summed by Find_Sale, index 17 stores carrying capacity and index 19 stores
/// pickaxe strength times ten.
/// </summary>
public int[] Inventory;
string save_inv = "";
/// <summary>
/// Set by save_inventory when any count is still above zero after a pass.
/// </summary>
public bool repeat_inv;
public Transform Player;
public Transform PlayerC;
public bool inventory_open;
public bool inventory_change;
/// <summary>
/// Vertical offset of the inventory panel in screen pixels, from 0 when closed to 450*sf_height
/// when open, animated by change_inventory.
/// </summary>
public float inventory_y;
public float inv_time;
public Texture Inventory_G;
public GUIStyle	style;
public int[] Inventory_Cost;
public int max_inventory = 20;
public bool sell_ores = false;
public int money = 0;
/// <summary>
/// Scale factors against a 1280x720 layout; at 1920x1080 both are 1.5, and every GUI rect is
/// multiplied by them.
/// </summary>
public float sf_width;
public float sf_height;
public float s_width;
public float s_height;
/// <summary>
/// Last row the generator may lay. It starts at 9, gets 10 added for the second batch, and reaching
/// 19 ends loading.
/// </summary>
public float max_depth = 9;
public bool generate_newmap_load;
public bool main_menu = true;
public bool loading_map;
public Texture black;
public bool restart;
public bool settings = false;
/// <summary>
/// Same role as max_depth, but for rebuilding a saved map.
/// </summary>
public float load_max = 9;
public bool load_map_load;
/// <summary>
/// Index of the next ladder, lantern or elevator to serialise; it is reset to 0 before each Save_
/// call.
/// </summary>
public int check_ladder;
public string ladder_string = "";
public string lantern_string = "";
public Transform Ladder_Prefab;
public Transform Lantern_Prefab;
public Transform Long_Elevator_Prefab;
public Transform Short_Elevator_Prefab;
/// <summary>
/// Shared read cursor for all four Load_ methods. ladder_string_check is the offset of the next
/// five-character record and ladder_string_length is the length of the string being read, so both
/// must be set before each Load_ call.
/// </summary>
public float ladder_string_length;
public float ladder_string_check = 0;
public string long_elevator_string = "";
public string short_elevator_string = "";
public float pickaxe_strength = 1;
/// <summary>
/// Lets the teleport request at the end of loading fire only once per scene.
/// </summary>
public bool done_tele = true;
public Texture Title_Menu;
public Texture loading_bar_outline;
public Texture loading_bar;
public Texture loading_vein;
public Texture Start_New;
public Texture Load_Game;
public Texture Exit_Game;
public Texture Exit_Settings;
public Texture Kill_YourSelf;
public Texture Main_Menu;
public Texture Save_Game;
public Texture Check_Crush;
public Texture setting_texture;
bool check_kill;
bool check_main_menu;
bool check_save;
public Texture Check_Kill;
public Texture	Check_Menu;
/// <summary>
/// Seconds the crush or save notice has been shown. Both notices share this timer and close at 3.
/// </summary>
public float save_timer;
public Texture	Check_Save;
public Texture yes;
public Texture no;
public Texture Tut;
public bool In_Tut = false;
/// <summary>
/// Current tutorial page: 1 to 4 are shown, while 0 and 5 close the tutorial.
/// </summary>
public int Tut_Screen = 0;
public Texture Tut_Back;
public Texture Tut_Forward;
public Texture[] Tut_Screens;
 
/// <summary>
/// Computes the GUI scale factors once, from the screen size at start-up; nothing shown here
/// recomputes them.
/// </summary>
public void Start (){
	if(GoogleAnalytics.instance)GoogleAnalytics.instance.LogScreen("StartedGame");
	s_width = Screen.width;
	s_height = Screen.height;
	sf_width = s_width/1280;
	sf_height = s_height/720;
}

/// <summary>
/// Runs pending work each frame in a fixed order: restart, end-of-loading checks, second map batch,
/// sale total and inventory animation, then load, new-game and save requests. Because the
/// end-of-loading checks come before the batch step, loading finishes one frame after the second
/// batch is laid.
/// </summary>
public void Update  (){
	// Set by the main-menu confirmation in settings. Reloading the Game scene discards the grid
	// and all state held in this component.
	if(restart){
		restart = false;
		Application.LoadLevel("Game");
	}	
	// max_depth reaches 19 after the second generation batch. The loading screen is then dropped
	// and the player is teleported once, guarded by done_tele.
	if(max_depth>=19){
		loading_map = false;		
		if(done_tele){
				PlayerC.GetComponent<Player_Control_v2>().teleport = true;
				done_tele = false;
		}
	}
	if(load_max>=19){
		if(done_tele){
				PlayerC.GetComponent<Player_Control_v2>().teleport = true;
				done_tele = false;
		}	
		loading_map = false;
	}
	// Second generation batch. The first batch, laid by the generate_newmap branch, stops with
	// brick_sy at 10. This batch resumes at row max_depth+1 = 10 with max_depth raised to 19,
	// laying rows 10 to 19. The max_depth<=9 test keeps it from running again.
	if(generate_newmap_load){
		if(generate_newmap==false){
			if(max_depth<=9){
				brick_sy = (int)(max_depth+1);
				max_depth +=10;
				spawn_bricks();	
			}	
		}
	}
	// Second batch of a loaded map, working the same way as the generation batch but driven by
	// load_max and load_map.
	if(load_map_load){
		if(load_save==false){
			if(load_max<=9){
				brick_sy = (int)(load_max+1);
				load_max +=10;
				load_map();	
			}
		}	
	}
	// Recomputed every frame so the sale total held on the player side stays current.
	Find_Sale();
	change_inventory();	
	// Load order matters. Structures are rebuilt from their own strings first, then money, the map
	// codes and the inventory are restored. Only then is the first ten-row batch built from the
	// decoded map, after which capacity and pickaxe strength are read back out of Inventory.
	if(load_save){
		ladder_string = PlayerPrefs.GetString("Save_Ladders");
		ladder_string_length = ladder_string.Length;
		ladder_string_check = 0;
		// Load_Ladders reads five characters per record, so an empty string must not reach it.
		if(ladder_string.Length >=1){
			Load_Ladders();
		}
		lantern_string = PlayerPrefs.GetString("Save_Lanterns");
		ladder_string_length = lantern_string.Length;
		ladder_string_check = 10;
		if(lantern_string.Length >=11){
			Load_Lanterns();
		}
		long_elevator_string = PlayerPrefs.GetString("Save_Long_Elevators");
		ladder_string_length = long_elevator_string.Length;
		ladder_string_check = 0;
		if(long_elevator_string.Length >=1){
			Load_Long_Elevators();
		}
		short_elevator_string = PlayerPrefs.GetString("Save_Short_Elevators");
		ladder_string_length = short_elevator_string.Length;
		ladder_string_check = 0;
		if(short_elevator_string.Length >=1){
			Load_Short_Elevators();
		}	
		PlayerC.GetComponent<Player_Control_v2>().teleport = true;	
		// Marks the load batches as under way, so Update lays the second batch on the next frame
		// and OnGUI draws the bar from load_max.
		load_map_load = true;					
		money = PlayerPrefs.GetInt("Save_Money");
		load_save = false;
		save_string = PlayerPrefs.GetString("Save");
		string_length = save_string.Length;
		string_on = 0;
		// string_int rebuilds map from two-digit codes, starting at offset 0.
		string_int();		
		save_inv = PlayerPrefs.GetString("Save_Inv");
		string_length = save_inv.Length;
		string_on = 0;
		// Decoded counts are added onto the values already in Inventory.
		string_inv();
		brick_sx = 0;
		brick_sy = 0;
		brick_sl = 0;
		// Starts the first batch at row 0; with load_max still 9 it lays rows 0 to 9 and stops
		// with brick_sy at 10.
		load_map();
		// Capacity and pickaxe strength are stored inside Inventory. Strength was saved times ten
		// and truncated, so 1.25 saves as 12 and loads back as 1.2.
		max_inventory = Inventory[17];
		pickaxe_strength = Inventory[19]/10f;
	}
	// New game: seeds the starting counts (20 free slots, 5 each of codes 12 and 13, capacity 20),
	// then lays rows 0 to 9 from the top. Setting generate_newmap_load hands rows 10 to 19 to the
	// next frame.
	if(generate_newmap){		
		PlayerC.GetComponent<Player_Control_v2>().teleport = true;
		generate_newmap_load = true;
		Inventory[0] = 20;
		Inventory[12] = 5;
		Inventory[13] = 5;
		Inventory[17] = 20;
		brick_sx = 0;
		brick_sy = 0;
		brick_sl = 0;
		generate_newmap = false;
		spawn_bricks();
	}	
	// Save: pickaxe strength is packed into Inventory[19] first so the inventory string includes
	// it. Each structure list is written into its own string after that string is cleared and
	// check_ladder is reset.
	if(save_game){
		Inventory[19] = (int)(pickaxe_strength*10);
		ladder_string = "";
		check_ladder = 0;	
		Save_Ladders();
		lantern_string = "";
		check_ladder = 0;	
		Save_Lanterns();
		long_elevator_string = "";
		check_ladder = 0;	
		Save_Long_Elevators();
		short_elevator_string = "";
		check_ladder = 0;	
		Save_Short_Elevators();
		PlayerPrefs.SetString("Save_Ladders", ladder_string);	
		PlayerPrefs.SetString("Save_Lanterns",lantern_string );	
		PlayerPrefs.SetString("Save_Long_Elevators",long_elevator_string);	
		PlayerPrefs.SetString("Save_Short_Elevators", short_elevator_string);	
		PlayerPrefs.SetInt("Save_Money", money);				
		save_game = false;
		save_string = "";
		// Each map cell becomes exactly two digits, from 00 for 0 up to 19; any other value adds
		// nothing. A 1000-cell map gives a 2000-character string, which string_int decodes in the
		// same order.
		for (int a=0; a<map.Length;a++){
			if(map[a].ToString() == "0"){save_string = save_string + "00";}
			if(map[a].ToString() == "1"){save_string = save_string + "01";}
			if(map[a].ToString() == "2"){save_string = save_string + "02";}
			if(map[a].ToString() == "3"){save_string = save_string + "03";}
			if(map[a].ToString() == "4"){save_string = save_string + "04";}
			if(map[a].ToString() == "5"){save_string = save_string + "05";}
			if(map[a].ToString() == "6"){save_string = save_string + "06";}
			if(map[a].ToString() == "7"){save_string = save_string + "07";}
			if(map[a].ToString() == "8"){save_string = save_string + "08";}
			if(map[a].ToString() == "9"){save_string = save_string + "09";}
			if(map[a].ToString() == "10"){save_string = save_string + "10";}
			if(map[a].ToString() == "11"){save_string = save_string + "11";}
			if(map[a].ToString() == "12"){save_string = save_string + "12";}
			if(map[a].ToString() == "13"){save_string = save_string + "13";}
			if(map[a].ToString() == "14"){save_string = save_string + "14";}
			if(map[a].ToString() == "15"){save_string = save_string + "15";}
			if(map[a].ToString() == "16"){save_string = save_string + "16";}
			if(map[a].ToString() == "17"){save_string = save_string + "17";}
			if(map[a].ToString() == "18"){save_string = save_string + "18";}
			if(map[a].ToString() == "19"){save_string = save_string + "19";}
		}
		PlayerPrefs.SetString("Save", save_string);
		save_inv = "";
		// save_inventory drains every count to zero while writing it, so the saved string is
		// parsed straight back with string_inv to restore the counts in memory.
		save_inventory();
		PlayerPrefs.SetString("Save_Inv", save_inv);
		save_inv = PlayerPrefs.GetString("Save_Inv");
		string_length = save_inv.Length;
		string_on = 0;
		string_inv();
		// Saved=1 is what enables the Load Game button on the main menu.
		PlayerPrefs.SetInt("Saved",1);
		// Shows the save notice in OnGUI for three seconds.
		check_save = true;
	}	
}

/// <summary>
/// Rebuilds one short elevator from the five-character record at ladder_string_check: two digits of
/// x, then three digits of depth that become a negative y, so 07023 gives (7, -23). The instance is
/// placed at z 0 and stored in Short_Ele, which doubles in size when full. The method calls itself
/// while another whole record can start. The caller sets the cursor and length, and the string must
/// hold at least five characters.
/// </summary>
public void Load_Short_Elevators(){
	Vector3 short_elevator_positions = transform.position;
	short_elevator_positions.x = int.Parse(short_elevator_string[(int)ladder_string_check] + "" + short_elevator_string[(int)ladder_string_check+1]);
	short_elevator_positions.y = -1*int.Parse(short_elevator_string[(int)ladder_string_check+2] + "" + short_elevator_string[(int)ladder_string_check+3] + "" + short_elevator_string[(int)ladder_string_check+4]);
	Transform Short_Elevator = (Transform)Instantiate(Short_Elevator_Prefab, short_elevator_positions, Quaternion.identity);	
	Vector3 fix = Short_Elevator.position;
		fix.z = 0;
		Short_Elevator.position = fix;
	if(PlayerC.GetComponent<Player_Control_v2>().Short_num >= PlayerC.GetComponent<Player_Control_v2>().Short_Ele.Length){System.Array.Resize(ref PlayerC.GetComponent<Player_Control_v2>().Short_Ele, PlayerC.GetComponent<Player_Control_v2>().Short_Ele.Length * 2);}
	PlayerC.GetComponent<Player_Control_v2>().Short_Ele[PlayerC.GetComponent<Player_Control_v2>().Short_num] = Short_Elevator;
	PlayerC.GetComponent<Player_Control_v2>().Short_num = PlayerC.GetComponent<Player_Control_v2>().Short_num + 1;
	// Advances to the next record. With a 10-character string the offsets read are 0 and 5; then
	// 10 exceeds 10-4 and recursion stops.
	ladder_string_check = ladder_string_check + 5;
	if(ladder_string_check<=ladder_string_length-4){
		Load_Short_Elevators();}
}

/// <summary>
/// Same record layout, growth and recursion as Load_Short_Elevators, filling Long_Ele and Long_num
/// instead.
/// </summary>
public void Load_Long_Elevators(){
	Vector3 long_elevator_positions = transform.position;
	long_elevator_positions.x = int.Parse(long_elevator_string[(int)ladder_string_check] + "" + long_elevator_string[(int)ladder_string_check+1]);
	long_elevator_positions.y = -1*int.Parse(long_elevator_string[(int)ladder_string_check+2] + "" + long_elevator_string[(int)ladder_string_check+3] + "" + long_elevator_string[(int)ladder_string_check+4]);
	Transform Long_Elevator = (Transform)Instantiate(Long_Elevator_Prefab, long_elevator_positions, Quaternion.identity);	
	Vector3 fix = Long_Elevator.position;
		fix.z = 0;
		Long_Elevator.position = fix;
	if(PlayerC.GetComponent<Player_Control_v2>().Long_num >= PlayerC.GetComponent<Player_Control_v2>().Long_Ele.Length){System.Array.Resize(ref PlayerC.GetComponent<Player_Control_v2>().Long_Ele, PlayerC.GetComponent<Player_Control_v2>().Long_Ele.Length * 2);}
	PlayerC.GetComponent<Player_Control_v2>().Long_Ele[PlayerC.GetComponent<Player_Control_v2>().Long_num] = Long_Elevator;
	PlayerC.GetComponent<Player_Control_v2>().Long_num = PlayerC.GetComponent<Player_Control_v2>().Long_num + 1;
	ladder_string_check = ladder_string_check + 5;
	if(ladder_string_check<=ladder_string_length-4){
		Load_Long_Elevators();}
}

/// <summary>
/// Appends one five-character record per short elevator, from index check_ladder up to Short_num-1,
/// recursing once per entry. A single-digit x is padded with 0, which gives two digits for whole
/// numbers 0 to 99. The rounded y magnitude is padded to three digits, so an elevator at (7, -23)
/// appends 07023.
/// </summary>
public void Save_Short_Elevators(){
	if(PlayerC.GetComponent<Player_Control_v2>().Short_num >=1){	
	if(PlayerC.GetComponent<Player_Control_v2>().Short_num >= check_ladder+1){
		if(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.x <= 9 ){
				short_elevator_string = short_elevator_string + "0" + PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.x;
		}else{
				short_elevator_string = short_elevator_string + PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.x;
		}
		// Depths 0 to 9 get 00 before the digit, so y -4 gives 004. The -0 prefix is used only
		// when the rounded y is 1 or more.
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.y)*-1 <= 9){short_elevator_string = short_elevator_string + (Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.y) >= 1 ? "-0" : "00")+ Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.y));}
		// Depths 10 to 99 get one leading 0, so y -23 gives 023; depths of 100 and more are
		// written unpadded.
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.y)*-1 >= 10 && Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.y)*-1 <= 99){short_elevator_string = short_elevator_string + "0"+ Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.y));}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.y)*-1 >= 100){short_elevator_string = short_elevator_string + Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Short_Ele[check_ladder].transform.position.y));}
		check_ladder = check_ladder + 1;
		Save_Short_Elevators();	
		}
	}	
}

/// <summary>
/// Same encoding and recursion as Save_Short_Elevators, over Long_Ele up to Long_num.
/// </summary>
public void Save_Long_Elevators(){
	if(PlayerC.GetComponent<Player_Control_v2>().Long_num >=1){	
	if(PlayerC.GetComponent<Player_Control_v2>().Long_num >= check_ladder+1){
		if(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.x <= 9 ){
				long_elevator_string = long_elevator_string + "0" + PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.x;
		}else{
				long_elevator_string = long_elevator_string + PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.x;
		}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.y)*-1 <= 9){long_elevator_string = long_elevator_string + (Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.y) >= 1 ? "-0" : "00")+ Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.y));}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.y)*-1 >= 10 && Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.y)*-1 <= 99){long_elevator_string = long_elevator_string + "0"+ Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.y));}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.y)*-1 >= 100){long_elevator_string = long_elevator_string + Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Long_Ele[check_ladder].transform.position.y));}
		check_ladder = check_ladder + 1;
		Save_Long_Elevators();	
		}
	}	
}	

/// <summary>
/// Parses records like Load_Short_Elevators, then turns each lantern to Euler angles (270, 180) and
/// moves it 0.4 further along z before storing it in laterns.
/// </summary>
public void Load_Lanterns(){
	Vector3 lantern_positions = transform.position;
	lantern_positions.x = int.Parse(lantern_string[(int)ladder_string_check] + "" + lantern_string[(int)ladder_string_check+1]);
	lantern_positions.y = -1*int.Parse(lantern_string[(int)ladder_string_check+2] + "" + lantern_string[(int)ladder_string_check+3] + "" + lantern_string[(int)ladder_string_check+4]);
	Transform Lantern = (Transform)Instantiate(Lantern_Prefab, lantern_positions, Quaternion.identity);	
	Vector3 euler = Lantern.eulerAngles;
		euler.x = 270;
		Lantern.eulerAngles = euler;
		euler = Lantern.eulerAngles;
		euler.y = 180;
		Lantern.eulerAngles = euler;
	Vector3 fix = Lantern.position;
		fix.z = Lantern.position.z+.4f;
		Lantern.position = fix;	
	// Doubles laterns when latern_on+1 reaches its length, one slot earlier than the other lists
	// grow.
	if(PlayerC.GetComponent<Player_Control_v2>().latern_on + 1 >= PlayerC.GetComponent<Player_Control_v2>().laterns.Length){System.Array.Resize(ref PlayerC.GetComponent<Player_Control_v2>().laterns, PlayerC.GetComponent<Player_Control_v2>().laterns.Length * 2);}
	PlayerC.GetComponent<Player_Control_v2>().laterns[PlayerC.GetComponent<Player_Control_v2>().latern_on] = Lantern;
	PlayerC.GetComponent<Player_Control_v2>().latern_on = PlayerC.GetComponent<Player_Control_v2>().latern_on + 1;
	ladder_string_check = ladder_string_check + 5;
	if(ladder_string_check<=ladder_string_length-4){
		Load_Lanterns();}
}

/// <summary>
/// Same five-character encoding and recursion, over laterns up to latern_on.
/// </summary>
public void Save_Lanterns(){
	if(PlayerC.GetComponent<Player_Control_v2>().latern_on >=1){	
	if(PlayerC.GetComponent<Player_Control_v2>().latern_on >= check_ladder+1){
		if(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.x <= 9 ){
				lantern_string = lantern_string + "0" + PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.x;
		}else{
				lantern_string = lantern_string + PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.x;
		}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.y)*-1 <= 9){lantern_string = lantern_string + (Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.y) >= 1 ? "-0" : "00")+ Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.y));}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.y)*-1 >= 10 && Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.y)*-1 <= 99){lantern_string = lantern_string + "0"+ Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.y));}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.y)*-1 >= 100){lantern_string = lantern_string + Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().laterns[check_ladder].transform.position.y));}
		check_ladder = check_ladder + 1;
		Save_Lanterns();	
		}
	}	
}

/// <summary>
/// Rebuilds ladders from ladder_string records. Each ladder is lowered by 0.03, set at z 0.4 and
/// turned to Euler angles (270, 180) before joining Ladders, which doubles when full.
/// </summary>
public void Load_Ladders(){
	Vector3 ladder_positions = transform.position;
	ladder_positions.x = int.Parse(ladder_string[(int)ladder_string_check] + "" + ladder_string[(int)ladder_string_check+1]);
	ladder_positions.y = -1*int.Parse(ladder_string[(int)ladder_string_check+2] + "" + ladder_string[(int)ladder_string_check+3] + "" + ladder_string[(int)ladder_string_check+4]);
	ladder_positions.y = ladder_positions.y - 0.03f;
	ladder_positions.z = 0.4f;
	Transform Ladder = (Transform)Instantiate(Ladder_Prefab, ladder_positions, Quaternion.identity);	
	Vector3 euler = Ladder.eulerAngles;
		euler.x = 270;
		Ladder.eulerAngles = euler;
		euler = Ladder.eulerAngles;
		euler.y = 180;
		Ladder.eulerAngles = euler;	
	if(PlayerC.GetComponent<Player_Control_v2>().ladder_num >= PlayerC.GetComponent<Player_Control_v2>().Ladders.Length){System.Array.Resize(ref PlayerC.GetComponent<Player_Control_v2>().Ladders, PlayerC.GetComponent<Player_Control_v2>().Ladders.Length * 2);}
	PlayerC.GetComponent<Player_Control_v2>().Ladders[PlayerC.GetComponent<Player_Control_v2>().ladder_num] = Ladder.transform;
	PlayerC.GetComponent<Player_Control_v2>().ladder_num = PlayerC.GetComponent<Player_Control_v2>().ladder_num + 1;
	ladder_string_check = ladder_string_check + 5;
	if(ladder_string_check<=ladder_string_length-4){
		Load_Ladders();}
}

/// <summary>
/// Same encoding as the other Save_ methods, except that depths 0 to 9 always get the 00 prefix; a
/// ladder at (12, -3) appends 12003.
/// </summary>
public void Save_Ladders(){
	if(PlayerC.GetComponent<Player_Control_v2>().ladder_num >=1){	
	if(PlayerC.GetComponent<Player_Control_v2>().ladder_num >= check_ladder+1){
		if(PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.x <= 9 ){
				ladder_string = ladder_string + "0" + PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.x;
		}else{
				ladder_string = ladder_string + PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.x;
		}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.y)*-1 <= 9){ladder_string = ladder_string + "00"+ Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.y));}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.y)*-1 >= 10 && Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.y)*-1 <= 99){ladder_string = ladder_string + "0"+ Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.y));}
		if(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.y)*-1 >= 100){ladder_string = ladder_string + Mathf.Abs(Mathf.Round(PlayerC.GetComponent<Player_Control_v2>().Ladders[check_ladder].transform.position.y));}
		check_ladder = check_ladder + 1;
		Save_Ladders();	
		}
	}	
}

/// <summary>
/// Prices items 1 to 11 as count times Inventory_Cost and publishes the sum on Player_Control_v2.
/// For example, 3 of item 1 at 5 plus 2 of item 4 at 20 gives 55.
/// </summary>
public void Find_Sale(){
	PlayerC.GetComponent<Player_Control_v2>().Total_Sale = Inventory[1]*Inventory_Cost[1] + Inventory[2]*Inventory_Cost[2] + Inventory[3]*Inventory_Cost[3] + Inventory[4]*Inventory_Cost[4] + Inventory[5]*Inventory_Cost[5] + Inventory[6]*Inventory_Cost[6] + Inventory[7]*Inventory_Cost[7] + Inventory[8]*Inventory_Cost[8] + Inventory[9]*Inventory_Cost[9] + Inventory[10]*Inventory_Cost[10] + Inventory[11]*Inventory_Cost[11];
	// A sale adds that total to money, empties items 1 to 11 and resets free slots to
	// max_inventory. Items 12 and up are kept.
	if(sell_ores == true){
		sell_ores = false;
		money = money + PlayerC.GetComponent<Player_Control_v2>().Total_Sale;
		for(int a = 1; a < 12; a++){
			Inventory[a] = 0;
		}
		Inventory[0] = max_inventory;
	}
}

/// <summary>
/// Writes one two-digit code per unit of each count, taking at most one unit from every index per
/// pass and recursing while any count stays positive. For example, Inventory[0]=2 and
/// Inventory[12]=1 write 0012 on the first pass and 00 on the second, giving 001200. Counts are
/// consumed to zero along the way, and counts of zero or below write nothing.
/// </summary>
public void save_inventory(){
	// Cleared at the start of each pass; any index still above zero after its decrement sets it
	// again and forces another pass.
	repeat_inv = false;
	if(Inventory[0]>=1){
		Inventory[0] = Inventory[0]-1;	
		save_inv = save_inv + "00";
		if(Inventory[0]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[1]>=1){
		Inventory[1] = Inventory[1]-1;	
		save_inv = save_inv + "01";
		if(Inventory[1]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[2]>=1){
		Inventory[2] = Inventory[2]-1;	
		save_inv = save_inv + "02";
		if(Inventory[2]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[3]>=1){
		Inventory[3] = Inventory[3]-1;	
		save_inv = save_inv + "03";
		if(Inventory[3]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[4]>=1){
		Inventory[4] = Inventory[4]-1;	
		save_inv = save_inv + "04";
		if(Inventory[4]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[5]>=1){
		Inventory[5] = Inventory[5]-1;	
		save_inv = save_inv + "05";
		if(Inventory[5]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[6]>=1){
		Inventory[6] = Inventory[6]-1;	
		save_inv = save_inv + "06";
		if(Inventory[6]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[7]>=1){
		Inventory[7] = Inventory[7]-1;	
		save_inv = save_inv + "07";
		if(Inventory[7]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[8]>=1){
		Inventory[8] = Inventory[8]-1;	
		save_inv = save_inv + "08";
		if(Inventory[8]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[9]>=1){
		Inventory[9] = Inventory[9]-1;	
		save_inv = save_inv + "09";
		if(Inventory[9]>=1){
		repeat_inv = true;	
		}	
	}
	if(Inventory[10]>=1){
		Inventory[10] = Inventory[10]-1;	
		save_inv = save_inv + "10";
		if(Inventory[10]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[11]>=1){
		Inventory[11] = Inventory[11]-1;	
		save_inv = save_inv + "11";
		if(Inventory[11]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[12]>=1){
		Inventory[12] = Inventory[12]-1;	
		save_inv = save_inv + "12";
		if(Inventory[12]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[13]>=1){
		Inventory[13] = Inventory[13]-1;	
		save_inv = save_inv + "13";
		if(Inventory[13]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[14]>=1){
		Inventory[14] = Inventory[14]-1;	
		save_inv = save_inv + "14";
		if(Inventory[14]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[15]>=1){
		Inventory[15] = Inventory[15]-1;	
		save_inv = save_inv + "15";
		if(Inventory[15]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[16]>=1){
		Inventory[16] = Inventory[16]-1;	
		save_inv = save_inv + "16";
		if(Inventory[16]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[17]>=1){
		Inventory[17] = Inventory[17]-1;	
		save_inv = save_inv + "17";
		if(Inventory[17]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[18]>=1){
		Inventory[18] = Inventory[18]-1;	
		save_inv = save_inv + "18";
		if(Inventory[18]>=1){
			repeat_inv = true;	
		}	
	}
	if(Inventory[19]>=1){
		Inventory[19] = Inventory[19]-1;	
		save_inv = save_inv + "19";
		if(Inventory[19]>=1){
			repeat_inv = true;	
		}
	}			
	if(repeat_inv){
		save_inventory();
	}
}

/// <summary>
/// Reads save_inv two characters at a time from string_on and adds one to the Inventory slot each
/// code names, so 001200 adds 2 at index 0 and 1 at index 12. Codes outside 00 to 19 are skipped.
/// The method recurses while another pair fits and needs at least two characters to start.
/// </summary>
public void string_inv(){
	if(""+save_inv[string_on] + save_inv[string_on+1] == "00"){
		Inventory[0] = Inventory[0] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "01"){
		Inventory[1] = Inventory[1] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "02"){
		Inventory[2] = Inventory[2] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "03"){
		Inventory[3] = Inventory[3] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "04"){
		Inventory[4] = Inventory[4] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "05"){
		Inventory[5] = Inventory[5] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "06"){
		Inventory[6] = Inventory[6] + 1;
	}
		if(""+save_inv[string_on] + save_inv[string_on+1] == "07"){
		Inventory[7] = Inventory[7] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "08"){
		Inventory[8] = Inventory[8] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "09"){
		Inventory[9] = Inventory[9] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "10"){
		Inventory[10] = Inventory[10] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "11"){
		Inventory[11] = Inventory[11] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "12"){
		Inventory[12] = Inventory[12] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "13"){
		Inventory[13] = Inventory[13] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "14"){
		Inventory[14] = Inventory[14] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "15"){
		Inventory[15] = Inventory[15] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "16"){
		Inventory[16] = Inventory[16] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "17"){
		Inventory[17] = Inventory[17] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "18"){
		Inventory[18] = Inventory[18] + 1;
	}
	if(""+save_inv[string_on] + save_inv[string_on+1] == "19"){
		Inventory[19] = Inventory[19] + 1;
	}
	// Two characters per code, so a 6-character string is read at offsets 0, 2 and 4.
	string_on = string_on +2;
	if(string_on<=string_length-2){
		string_inv();
	}	
}

/// <summary>
/// Sets the cell at string_on/2 from each two-digit code of save_string; the pair at offset 40 sets
/// map[20]. Unlike string_inv, it does not use string_length. It walks a fixed range of offsets, 0
/// through 19998, with one recursive call per code.
/// </summary>
public void string_int(){
	if(""+save_string[string_on] + save_string[string_on+1] == "00"){
		map[string_on/2] = 0;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "01"){
		map[string_on/2] = 1;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "02"){
		map[string_on/2] = 2;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "03"){
		map[string_on/2] = 3;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "04"){
		map[string_on/2] = 4;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "05"){
		map[string_on/2] = 5;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "06"){
		map[string_on/2] = 6;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "07"){
		map[string_on/2] = 7;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "08"){
		map[string_on/2] = 8;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "09"){
		map[string_on/2] = 9;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "10"){
		map[string_on/2] = 10;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "11"){
		map[string_on/2] = 11;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "12"){
		map[string_on/2] = 12;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "13"){
		map[string_on/2] = 13;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "14"){
		map[string_on/2] = 14;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "15"){
		map[string_on/2] = 15;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "16"){
		map[string_on/2] = 16;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "17"){
		map[string_on/2] = 17;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "18"){
		map[string_on/2] = 18;
	}
	if(""+save_string[string_on] + save_string[string_on+1] == "19"){
		map[string_on/2] = 19;
	}
	string_on = string_on +2;
	if(string_on<=20000-2){
		string_int();
	}	
	}

/// <summary>
/// Lays one brick per call from the decoded map, column by column and row by row up to load_max,
/// recursing until the batch is done. The cell is written back with the id chosen by
/// determine_brick_load, so any code that function does not map becomes 0.
/// </summary>
public void load_map(){
		if(brick_sx<=49){
			brick_sx = brick_sx + 1;	
			determine_brick_load();	
			map[brick_sy*50 + brick_sx - 1] = brick_id;	
			total_bricks = total_bricks + 1;	
			Transform spawn = (Transform)Instantiate(brick, new Vector3(brick_sx,-brick_sy,0),Quaternion.identity);	
			// Code 5 gets no Brick_Control wiring. Every other code gets its cell index, this
			// spawner and the player references.
			if(brick_id <= 4){
				spawn.GetComponent<Brick_Control>().brick_num = (brick_sy)*50 + brick_sx - 1;
				spawn.GetComponent<Brick_Control>().spawner = this.transform;	
				spawn.GetComponent<Brick_Control>().Player = Player;	
				spawn.GetComponent<Brick_Control>().PlayerC = PlayerC;
			}	
			if(brick_id >= 6){
				spawn.GetComponent<Brick_Control>().brick_num = (brick_sy)*50 + brick_sx - 1;
				spawn.GetComponent<Brick_Control>().spawner = this.transform;	
				spawn.GetComponent<Brick_Control>().Player = Player;	
				spawn.GetComponent<Brick_Control>().PlayerC = PlayerC;
			}
			spawn.parent = this.transform;	
			// Top-row bricks of band 0 are placed on layer 8.
			if(brick_sy == 0 && chunk == 0){spawn.gameObject.layer = 8;}
	}
		// After column 50, the cursor wraps to the next row only while the row is within the
		// batch. The last row's wrap leaves brick_sy one past load_max, which ends recursion and
		// marks where the next batch resumes.
		if(brick_sx >= 50){	
			if(brick_sy<=load_max){
				brick_sx = 0;
				brick_sy = brick_sy + 1;
				}	
			}	
		if(brick_sy <= load_max){
				load_map();
				}
}

/// <summary>
/// Maps the code at map[total_bricks] back to its prefab and id when chunk is 0. Codes 1 to 14 each
/// map to one prefab. Any other chunk, code 0, or a code above 14 gives dirt with id 0.
/// </summary>
public void determine_brick_load(){
	brick = dirt;
	brick_id = 0;
	if(chunk == 0){
		if(map[total_bricks] == 14){
			brick = diamond;
			brick_id = 14;		
		}
		if(map[total_bricks] == 13){
			brick = platuim;
			brick_id = 13;		
		}
		if(map[total_bricks] == 12){
			brick = emerald;
			brick_id = 12;		
		}
		if(map[total_bricks] == 11){
			brick = cobalt;
			brick_id = 11;		
		}
		if(map[total_bricks] == 10){
			brick = gold;
			brick_id = 10;		
		}
		if(map[total_bricks] == 9){
			brick = silver;
			brick_id = 9;		
		}
		if(map[total_bricks] == 8){
			brick = quartz;
			brick_id = 8;		
		}
		if(map[total_bricks] == 7){
			brick = iron;
			brick_id = 7;		
		}
		if(map[total_bricks] == 6){
			brick = coal;
			brick_id = 6;		
		}
		if(map[total_bricks] == 5){
			brick = empty;
			brick_id = 5;		
		}
		if(map[total_bricks] == 4){
			brick = copper;
			brick_id = 4;		
		}
		if(map[total_bricks] == 3){
			brick = tin;
			brick_id = 3;		
		}
		if(map[total_bricks] == 2){
			brick = rock;
			brick_id = 2;		
		}
		if(map[total_bricks] == 1){
			brick = grass;
			brick_id = 1;		
		}	
		}	
}

/// <summary>
/// Draws, in order, the crush notice, loading screen, main menu, settings menu and in-game HUD,
/// each gated by its own flag. Most button presses here only set flags that Update acts on later.
/// </summary>
public void OnGUI (){
		// The crush notice covers the screen and clears itself once save_timer reaches three
		// seconds.
		if(PlayerC.GetComponent<Player_Control_v2>().check_crush){
			GUI.DrawTexture(new Rect(-10,-10,Screen.width+20,Screen.height+20),black,ScaleMode.StretchToFill);
			save_timer = save_timer + Time.deltaTime;
			if(save_timer>=3){
				PlayerC.GetComponent<Player_Control_v2>().check_crush = false;	
				save_timer = 0;
				}
			GUI.Box (new Rect(Screen.width/2-(300*sf_width),100*sf_height, 600*sf_width, 600*sf_height), Check_Crush,style);
		}
		// Loading bar: loading_bar covers the unfinished part of the 600-unit track, starting at
		// depth/20 of its width. With load_max at 9 the cover starts 270 units in and is 330 wide;
		// at 19 only 30 units remain covered.
		if(loading_map){
			if(max_depth<=189){
				GUI.DrawTexture(new Rect(-10,-10,Screen.width+20,Screen.height+20),black,ScaleMode.StretchToFill);
				if(load_map_load){
					//loading
					GUI.Box (new Rect(Screen.width/2-(450*sf_width),Screen.height/2-(300*sf_height), 900*sf_width, 300*sf_height), Title_Menu,style);
					GUI.DrawTexture(new Rect(	Screen.width/2-(300*sf_width),Screen.height/2+(50*sf_height), 600*sf_width, 100*sf_height),loading_vein,ScaleMode.StretchToFill);
					GUI.DrawTexture(new Rect(	(Screen.width/2-(300*sf_width))+((600*sf_width)*(load_max/20)),Screen.height/2+(50*sf_height), (600*sf_width)-((600*sf_width)*(load_max/20)), 100*sf_height),loading_bar,ScaleMode.StretchToFill);
					GUI.DrawTexture(new Rect(	Screen.width/2-(300*sf_width),Screen.height/2+(50*sf_height), 600*sf_width, 100*sf_height),loading_bar_outline,ScaleMode.StretchToFill);
				}
				if(generate_newmap_load){	
					//loading
					GUI.Box (new Rect(Screen.width/2-(450*sf_width),Screen.height/2-(300*sf_height), 900*sf_width, 300*sf_height), Title_Menu,style);
					GUI.DrawTexture(new Rect(	Screen.width/2-(300*sf_width),Screen.height/2+(50*sf_height), 600*sf_width, 100*sf_height),loading_vein,ScaleMode.StretchToFill);
					GUI.DrawTexture(new Rect(	(Screen.width/2-(300*sf_width))+((600*sf_width)*(max_depth/20)),Screen.height/2+(50*sf_height), (600*sf_width)-((600*sf_width)*(max_depth/20)), 100*sf_height),loading_bar,ScaleMode.StretchToFill);
					GUI.DrawTexture(new Rect(	Screen.width/2-(300*sf_width),Screen.height/2+(50*sf_height), 600*sf_width, 100*sf_height),loading_bar_outline,ScaleMode.StretchToFill);
				}
			}
		}	
		if(main_menu){
			GUI.DrawTexture(new Rect(-10,-10,Screen.width+20,Screen.height+20),black,ScaleMode.StretchToFill);
			// Tutorial pages 1 to 4 show Tut_Screens[page-1]; stepping back to 0 or forward to 5
			// leaves the tutorial.
			if(In_Tut){
					if(GUI.Button (new Rect(Screen.width-(160*sf_width),Screen.height/2-(250*sf_height), 150*sf_width, 500*sf_height), Tut_Forward,style)){
						Tut_Screen++;
					}	
					if(GUI.Button (new Rect(0,Screen.height/2-(250*sf_height), 150*sf_width, 500*sf_height), Tut_Back,style)){
						Tut_Screen--;
					}	
					if(Tut_Screen == 0){
						In_Tut = false;
					}
					if(Tut_Screen>= 1 && Tut_Screen<=4){
						GUI.Box (new Rect(Screen.width/2-(Screen.height/2),0,Screen.height, Screen.height), Tut_Screens[Tut_Screen-1],	style);
					}
					if(Tut_Screen == 5){
						In_Tut = false;
					}
			}
			if(!In_Tut){		
					// Either side button opens the tutorial at page 1.
					if(GUI.Button (new Rect(Screen.width-(160*sf_width),Screen.height/2-(250*sf_height), 150*sf_width, 500*sf_height), Tut,style)){
						In_Tut = true;
						Tut_Screen = 1;
					}	
					if(GUI.Button (new Rect(0,Screen.height/2-(250*sf_height), 150*sf_width, 500*sf_height), Tut,style)){
						In_Tut = true;
						Tut_Screen = 1;
					}	
					GUI.Box (new Rect(Screen.width/2-(450*sf_width),Screen.height/2-(300*sf_height), 900*sf_width, 300*sf_height), Title_Menu,style);		
					// Starting a new game only sets flags. Update lays the map on the next frames
					// while the loading screen shows.
					if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),Screen.height/2-(75*sf_height), 600*sf_width, 100*sf_height), Start_New,style)){
						if(GoogleAnalytics.instance)GoogleAnalytics.instance.LogScreen("Started Game");
						generate_newmap = true;
						main_menu = false;		
						loading_map = true;
					}
					if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),Screen.height/2+(75*sf_height), 600*sf_width, 100*sf_height), Load_Game,style)){
						// Load Game does nothing until a save has set Saved to 1.
						if(PlayerPrefs.GetInt("Saved") == 1){
							if(GoogleAnalytics.instance)GoogleAnalytics.instance.LogScreen("Loaded Game");
							load_save = true;
							loading_map = true;
							main_menu = false;
						}
					}
					if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),Screen.height/2+(225*sf_height), 600*sf_width, 100*sf_height), Exit_Game,style)){
						Application.Quit();
					}
			}
		}
		// The four settings buttons show only while no confirmation is open. Kill and main menu
		// ask yes or no first. Save runs straight away, and its notice closes the menu after three
		// seconds.
		if(settings){
			GUI.DrawTexture(new Rect(-10,-10,Screen.width+20,Screen.height+20),black,ScaleMode.StretchToFill);
			if(!check_kill && !check_main_menu && !check_save){
				if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),100*sf_height, 600*sf_width, 100*sf_height), Kill_YourSelf,style)){
					check_kill = true;
					if(GoogleAnalytics.instance)GoogleAnalytics.instance.LogScreen("Suicide");
				}
				if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),250*sf_height, 600*sf_width, 100*sf_height), Save_Game,style)){
					save_game = true;	
				}
				if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),400*sf_height, 600*sf_width, 100*sf_height), Main_Menu,style)){
					check_main_menu = true;
				}
				if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),550*sf_height, 600*sf_width, 100*sf_height), Exit_Settings,style)){
					settings = false;
				}
			}
			if(check_kill){
				GUI.Box (new Rect(Screen.width/2-(300*sf_width),100*sf_height, 600*sf_width, 600*sf_height), Check_Kill,style);
				if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),550*sf_height, 250*sf_width, 100*sf_height), yes,style)){
					settings = false;
					check_kill = false;	
					// Yes closes settings and sets the crushed flag on Player_Control_v2.
					PlayerC.GetComponent<Player_Control_v2>().crushed = true;		
				}	
				if (GUI.Button (new Rect(Screen.width/2+(50*sf_width),550*sf_height, 250*sf_width, 100*sf_height), no,style)){
					check_kill = false;
				}
			}
			if(check_main_menu){
				GUI.Box (new Rect(Screen.width/2-(300*sf_width),100*sf_height, 600*sf_width, 600*sf_height), Check_Menu,style);
				if (GUI.Button (new Rect(Screen.width/2-(300*sf_width),550*sf_height, 250*sf_width, 100*sf_height), yes,style)){
					restart = true;
				}	
				if (GUI.Button (new Rect(Screen.width/2+(50*sf_width),550*sf_height, 250*sf_width, 100*sf_height), no,style)){
					check_main_menu = false;
				}
			}
			if(check_save){
					save_timer = save_timer + Time.deltaTime;
					if(save_timer>=3){
						check_save = false;	
						settings = false;	
						save_timer = 0;
					}					
				GUI.Box (new Rect(Screen.width/2-(300*sf_width),100*sf_height, 600*sf_width, 600*sf_height), Check_Save,style);
			}
		}
		// The HUD shows only during play. Opening settings while the inventory is open also starts
		// the panel's close animation.
		if(!loading_map && !main_menu && !settings){
			if (GUI.Button (new Rect(170*sf_width,10*sf_height, 75*sf_width, 75*sf_height), setting_texture,style)){
				settings = true;
				if(inventory_open){
					inv_time = 0;
					inventory_change = true;	
				}
			}			
			float inv_x = 240;	
			GUI.Box (new Rect(inv_x*sf_width,inventory_y-450*sf_height, 1024*sf_width, 1024*sf_height), Inventory_G,style);
			// Inventory[0] counts free slots, so used space is max_inventory minus it; with
			// capacity 20 and 15 free the label reads 5 / 20.
			GUI.Box (new Rect(740*sf_width,inventory_y+10*sf_height, 150*sf_width, 50*sf_height), ((max_inventory - Inventory[0])+" / "+max_inventory),style);
			GUI.Box (new Rect(300*sf_width,inventory_y+10*sf_height, 150*sf_width, 50*sf_height), "Money: "+money,style);
			// Counts for items 1 to 16 sit in a five-column grid with rows 100 units apart, and
			// all of them move with inventory_y.
			GUI.Box (new Rect((inv_x+75)*sf_width,inventory_y-350*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[1],style);
			GUI.Box (new Rect((inv_x+230)*sf_width,inventory_y-350*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[2],style);
			GUI.Box (new Rect((inv_x+367)*sf_width,inventory_y-350*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[3],style);
			GUI.Box (new Rect((inv_x+509)*sf_width,inventory_y-350*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[4],style);
			GUI.Box (new Rect((inv_x+641)*sf_width,inventory_y-350*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[5],style);
			GUI.Box (new Rect((inv_x+75)*sf_width,inventory_y-250*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[6],style);
			GUI.Box (new Rect((inv_x+230)*sf_width,inventory_y-250*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[7],style);
			GUI.Box (new Rect((inv_x+367)*sf_width,inventory_y-250*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[8],style);
			GUI.Box (new Rect((inv_x+509)*sf_width,inventory_y-250*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[9],style);
			GUI.Box (new Rect((inv_x+641)*sf_width,inventory_y-250*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[10],style);
			GUI.Box (new Rect((inv_x+75)*sf_width,inventory_y-150*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[11],style);
			GUI.Box (new Rect((inv_x+230)*sf_width,inventory_y-150*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[12],style);
			GUI.Box (new Rect((inv_x+367)*sf_width,inventory_y-150*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[13],style);
			GUI.Box (new Rect((inv_x+509)*sf_width,inventory_y-150*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[14],style);
			GUI.Box (new Rect((inv_x+641)*sf_width,inventory_y-150*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[15],style);
			GUI.Box (new Rect((inv_x+75)*sf_width,inventory_y-50*sf_height, 112*sf_width, 50*sf_height), "" + Inventory[16],style);
			// The bar across the panel toggles the inventory unless Player_Control_v2 reports
			// store_av.
			if (GUI.Button (new Rect(inv_x*sf_width, inventory_y,800*sf_width,62*sf_height), "",style)) {
				if(PlayerC.GetComponent<Player_Control_v2>().store_av == false){
					inv_time = 0;
					inventory_change = true;	
				}
			}	
		}			
}
/// <summary>
/// Animates the panel over half a second. Opening moves inventory_y from 0 to 450*sf_height and
/// closing moves it back; 0.25 s into an opening, y is 225*sf_height. When the half second ends,
/// the open state flips and the animation stops.
/// </summary>
public void change_inventory(){
	if(inventory_change){
		inv_time= inv_time + Time.deltaTime;
		if(inventory_open){
			inventory_y = ((450 - (inv_time/.5f)*450)*sf_height);
			}
		if(!inventory_open){
			inventory_y = (((inv_time/.5f)*450)*sf_height);
			}	
		if(inv_time>=.5){		
			inv_time = 0;
			// The close branch clears inventory_change, which keeps the open branch below from
			// also running in the same call.
			if(inventory_open){
				inventory_open = false;		
				inventory_change = false;
				inventory_y = 0;
			}
			if(inventory_change && inventory_open == false){
				inventory_y = 450*sf_height;
				inventory_open = true;
				inventory_change = false;
			}					
		}
	}
}

/// <summary>
/// Generates one random brick per call in the same layout as load_map, records its id in map and
/// recurses until brick_sy passes max_depth. Starting at row 0 with max_depth at 9, it lays 10 rows
/// of 50 and stops with brick_sy at 10.
/// </summary>
public void spawn_bricks(){
	if(brick_sx<=49){
		brick_sx = brick_sx + 1;	
		determine_brick();	
		map[brick_sy*50 + brick_sx - 1] = brick_id;	
		total_bricks = total_bricks + 1;	
		Transform spawn = (Transform)Instantiate(brick, new Vector3(brick_sx,-brick_sy,0),Quaternion.identity);	
		spawn.GetComponent<Brick_Control>().brick_num = (brick_sy)*50 + brick_sx - 1;
		spawn.GetComponent<Brick_Control>().spawner = this.transform;	
		spawn.GetComponent<Brick_Control>().Player = Player;	
		spawn.GetComponent<Brick_Control>().PlayerC = PlayerC;
		spawn.parent = this.transform;	
		if(brick_sy == 0 && chunk == 0){spawn.gameObject.layer = 8;}
	}
	if(brick_sx >= 50){	
			if(brick_sy<=max_depth){
					brick_sx = 0;
					brick_sy = brick_sy + 1;
				}	
		}	
	// Row thresholds 30, 60, 90, 120, 140 and 180 move generation to bands 1 to 6. The checks run
	// in rising order, so the last threshold met wins.
	if(brick_sy >= 30){	
		chunk = 1;
	}
	if(brick_sy >= 60){	
		chunk = 2;
	}
	if(brick_sy >= 90){	
		chunk = 3;
	}
	if(brick_sy >= 120){	
		chunk = 4;
	}
	if(brick_sy >= 140){	
		chunk = 5;
	}
	if(brick_sy >= 180){	
		chunk = 6;
	}	
	if(brick_sy <= max_depth){	
	spawn_bricks();
	}
}

/// <summary>
/// Defaults to dirt and overrides it from a Random.value roll against the current band's ranges;
/// row 0 is always grass. The ifs are not chained, so at a shared boundary such as 0.92 the later
/// range wins.
/// </summary>
public void determine_brick(){
	brick = dirt;
	brick_id = 0;
	// Band 0: rolls below 0.90 stay dirt; above that come about 2% copper, 3% tin, 2% coal and 3%
	// rock.
	if(chunk == 0){
	random_id = Random.value;	
	if(brick_sy >= 1){
		if(random_id >= .9f && random_id <= .92f){
			brick = copper;
			brick_id = 4;		
		}
		if(random_id >= .92f && random_id <= .95f){
			brick = tin;
			brick_id = 3;		
		}
		if(random_id >= .95f && random_id <= .97f){
			brick = coal;
			brick_id = 6;		
		}
		if(random_id >= .97f){
			brick = rock;
			brick_id = 2;		
		}
	}
	if(brick_sy == 0){
			brick = grass;
			brick_id = 1;		
		}	
		}
	// Band 1: dirt below 0.81, then 2% iron, 5% copper, 2% tin, 5% coal and rock from 0.95.
	if(chunk == 1){
	random_id = Random.value;	
	if(brick_sy >= 1){
		if(random_id >= .81f && random_id <= .83f){
			brick = iron;
			brick_id = 7;		
		}
		if(random_id >= .83f && random_id <= .88f){
			brick = copper;
			brick_id = 4;		
		}
		if(random_id >= .88f && random_id <= .90f){
			brick = tin;
			brick_id = 3;		
		}
		if(random_id >= .90f && random_id <= .95f){
			brick = coal;
			brick_id = 6;		
		}
		if(random_id >= .95f){
			brick = rock;
			brick_id = 2;		
		}
	}
	if(brick_sy == 0){
			brick = grass;
			brick_id = 1;		
		}	
		}
	if(chunk == 2){
	random_id = Random.value;	
	if(brick_sy >= 1){
		if(random_id >= .81f && random_id <= .84f){
			brick = iron;
			brick_id = 7;		
		}
		if(random_id >= .84f && random_id <= .86f){
			brick = copper;
			brick_id = 4;		
		}
		if(random_id >= .86f && random_id <= .89f){
			brick = quartz;
			brick_id = 8;		
		}
		if(random_id >= .89f && random_id <= .95f){
			brick = coal;
			brick_id = 6;		
		}
		if(random_id >= .95f){
			brick = rock;
			brick_id = 2;		
		}
	}
	if(brick_sy == 0){
			brick = grass;
			brick_id = 1;		
		}	
		}
	// Band 3 has no range between 0.86 and 0.89, so those rolls stay dirt, as do all rolls below
	// 0.79.
	if(chunk == 3){
	random_id = Random.value;	
	if(brick_sy >= 1){
		if(random_id >= .79f && random_id <= .84f){
			brick = iron;
			brick_id = 7;		
		}
		if(random_id >= .84f && random_id <= .86f){
			brick = silver;
			brick_id = 9;		
		}
		if(random_id >= .89f && random_id <= .92f){
			brick = quartz;
			brick_id = 8;		
		}
		if(random_id >= .92f && random_id <= .93f){
			brick = coal;
			brick_id = 6;		
		}
		if(random_id >= .93f){
			brick = rock;
			brick_id = 2;		
		}
	}
	if(brick_sy == 0){
			brick = grass;
			brick_id = 1;		
		}	
		}
	// Band 4 uses the same ranges as band 3, including the dirt gap, with gold in place of coal.
	if(chunk == 4){
	random_id = Random.value;	
	if(brick_sy >= 1){
		if(random_id >= .79f && random_id <= .84f){
			brick = iron;
			brick_id = 7;		
		}
		if(random_id >= .84f && random_id <= .86f){
			brick = silver;
			brick_id = 9;		
		}
		if(random_id >= .89f && random_id <= .92f){
			brick = quartz;
			brick_id = 8;		
		}
		if(random_id >= .92f && random_id <= .93f){
			brick = gold;
			brick_id = 10;		
		}
		if(random_id >= .93f){
			brick = rock;
			brick_id = 2;		
		}
	}
	if(brick_sy == 0){
			brick = grass;
			brick_id = 1;		
		}	
		}
	// Band 5: dirt below 0.79, then 1% emerald, 4% silver, 6% quartz, 2% gold and 8% rock.
	if(chunk == 5){
	random_id = Random.value;	
	if(brick_sy >= 1){	
		if(random_id >= .79f && random_id <= .80f){
			brick = emerald;
			brick_id = 12;		
		}
		if(random_id >= .80f && random_id <= .84f){
			brick = silver;
			brick_id = 9;		
		}
		if(random_id >= .84f && random_id <= .90f){
			brick = quartz;
			brick_id = 8;		
		}
		if(random_id >= .90f && random_id <= .92f){
			brick = gold;
			brick_id = 10;	
		}
		if(random_id >= .92f){
			brick = rock;
			brick_id = 2;		
		}
	}
	if(brick_sy == 0){
			brick = grass;
			brick_id = 1;		
		}	
		}
	// Band 6 checks diamond before gold, so a roll of exactly 0.89 ends as gold.
	if(chunk == 6){
	random_id = Random.value;	
	if(brick_sy >= 1){
		if(random_id >= .77f && random_id <= .78f){
			brick = platuim;
			brick_id = 13;		
		}
		if(random_id >= .78f && random_id <= .80f){
			brick = emerald;
			brick_id = 12;		
		}
		if(random_id >= .80f && random_id <= .85f){
			brick = silver;
			brick_id = 9;		
		}
		if(random_id >= .89f && random_id <= .90f){
			brick = diamond;
			brick_id = 14;	
		}
		if(random_id >= .85f && random_id <= .89f){
			brick = gold;
			brick_id = 10;	
		}
		if(random_id >= .90f){
			brick = rock;
			brick_id = 2;		
		}
	}
	if(brick_sy == 0){
			brick = grass;
			brick_id = 1;		
		}	
		}			
}
}
