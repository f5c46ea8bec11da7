/*
 * Moves a rigidbody player in the x-y plane, senses its surroundings with four raycasts, and turns
 * touch zones and keyboard buttons into movement, ladder climbing, elevator commands and
 * being_mined flags on neighbouring Brick_Control objects. Update runs each frame in a fixed
 * order: store zone check, touch input (skipped while mining), animation, crush and teleport
 * resets, raycasts that refresh the touching, ladder and elevator flags, then Ladder and keyboard
 * input. OnGUI draws the touch targets and item buttons, spends counts from the spawner's
 * spawn_map_v2 Inventory to place lanterns, elevators, ladders, dynamite and teleports, and runs
 * the shop. The touch code runs before the raycasts, so it reads on_ladder and the touching flags
 * from the previous frame.
 */
using UnityEngine;

public class Player_Control_v2 : MonoBehaviour {
	
	//TOUCHING SIDES
	public bool touching_ground;
	public bool touching_right;
	public bool touching_left;
	public bool touching_up;
	
	/// <summary>
	/// Hit transforms of the last successful raycast in each direction. A ray that hits nothing
	/// does not clear them, so they can still point at an object from an earlier frame.
	/// </summary>
	public Transform right_object;
	public Transform left_object;
	public Transform down_object;
	public Transform up_object;
	
	
	public bool crushed;
	/// <summary>
	/// Placed lantern instances in placement order up to latern_on. At least one null slot always
	/// follows the last one (see the lantern button in OnGUI).
	/// </summary>
	public Transform [] laterns;
	public Transform lantern;
	public Transform ladder;
	/// <summary>
	/// Number of lanterns stored, which is also the next free index in laterns.
	/// </summary>
	public int latern_on;
	public Transform spawner;
	public Transform player_animation;
	
	
	//ANIMATION BOOLEANS
	public bool moving;
	public bool moving_right;
	public bool moving_left;
	public bool jumping;
	public bool mining;
	public bool jump;
	/// <summary>
	/// Selects the mining clip in Animate: 1 and 2 play Miner_Picking facing y 90 and -90, 3 plays
	/// Miner_Picking_Down and 4 plays Miner_Picking_Up. Any other value plays nothing while mining.
	/// </summary>
	public int block;
	
	//main player set up
	
	public Transform player;
	
	/// <summary>
	/// Set by the Enter_Store button and cleared by the shop's exit button. Update also forces it
	/// false whenever store_av was false.
	/// </summary>
	public bool store_open;
	public bool store_av;
	public Texture store_graphics;
	
	
	//GUI TEXTURE SETUP
	
	public GUIStyle style;
	public int Total_Sale;
	
	
	//LADDER SCRIPTS
	
	public bool on_ladder;
	/// <summary>
	/// Height of the ladder hit by the forward ray minus the player's height. The ladder button in
	/// OnGUI reuses it and sets it to -0.6 when no ladder is in front.
	/// </summary>
	public float ladder_differnece;
	public bool ladder_up;
	public bool ladder_down;
	
	//SCREEN SIZE SETUP
	public float sf_width;
	public float sf_height;
	public float s_width;
	public float s_height;
	
	
	//ELEVATOR
	public bool can_mine;
	public bool on_elevator;
	public Transform current_elevator;
	public Transform short_elevator;
	public Transform long_elevator;
	
	//LADDER/ELEVATOR
	public Transform [] Ladders;
	public int ladder_num;
	
	public Transform [] Long_Ele;
	public int Long_num;
	
	public Transform [] Short_Ele;
	public int Short_num;
	
	//DYNAMYTE
	public bool teleport;
	public bool dynamyte_laid;
	public Transform current_dynamyte;
	public Transform dynamyte;
	
	
	//STORE
	public Transform store;
	/// <summary>
	/// Distance from the store's transform to the player, refreshed at the top of Update. OnGUI
	/// refuses elevators and dynamite within 6 units of the store.
	/// </summary>
	public float store_distance;
	
	
	
	
	//GUI TEXTURE SETUP
	public Texture right;
	public Texture left;
	public Texture Jump_Texture;
	public Texture Enter_Store;
	public Texture Dynamyte_Texture;
	public Texture Ladder_Texture;
	public Texture Lantern_Texture;
	public Texture LElevator;
	public Texture SElevator;
	public Texture Teleport;
	public Texture Teleport_Texture;
	
	//TELEPORT//
	public Transform teleport_prefab;
	public bool check_crush;
    public Texture UP;
	public Texture Down;

	public void Start () {
		
		
		s_width = Screen.width;
		s_height = Screen.height;
		// Dividing the float copies keeps the fraction. Dividing Screen.width directly by 1280
		// would be integer division and give 0 on any screen narrower than 1280.
		sf_width = s_width/1280;
		sf_height = s_height/720;
	
	}
	
	// Update is called once per frame
	public void Update () {
		// Needs store to be assigned. The result feeds the 6-unit placement limits in OnGUI.
		store_distance = Vector3.Distance(store.transform.position, transform.position);
		can_mine = false;
		
		if(touching_ground)
		{
			can_mine = true;
		}
		
		if(on_ladder == true)
		{
			can_mine = true;
		}
		
		
		// store_av still holds last frame's value here because Store() recomputes it below, so
		// leaving the zone closes the shop one frame later.
		if(store_av == false)
		{
			store_open = false;
		}
		
		// Zeroing z velocity and z position keeps the body on the z = 0 plane, where OnGUI also
		// places elevators and dynamite.
		Vector3 velocity = rigidbody.velocity;
		velocity.z = 0;
		rigidbody.velocity = velocity;
		Vector3 position = transform.position;
		position.z = 0;
		transform.position = position;
		
		// On a ladder the model's yaw is forced to 0, overriding the ±90 facing that Animate sets
		// while walking.
		if(on_ladder == true)
		{
			Vector3 angles = player_animation.transform.eulerAngles;
			angles.y = 0;
			player_animation.transform.eulerAngles = angles;
		}
		
		Store();
		
		// While mining, touch input is skipped entirely, so the touch-driven x-velocity reset is
		// not applied and the move and ladder flags keep their last values.
		if(mining == false)
		{
			Android_Move();
		}
		
		Animate();
		
		// Crush reset: stops the body and returns it to (10,1,0), which lies on the edge of the
		// store zone in Store(). It also refills Inventory[0] to max_inventory and zeroes slots 1
		// to 10. check_crush is left set, since this class never clears it.
		if(crushed == true)
		{
			rigidbody.velocity = new Vector3(0,0,0);
			check_crush = true;
			crushed = false;
			mining = false;
			transform.position = new Vector3(10,1,0);
			spawner.GetComponent<spawn_map_v2>().Inventory[0] = spawner.GetComponent<spawn_map_v2>().max_inventory;
			// The bound 11 clears indices 1 to 10 only, so slots 12 and up (items bought in the
			// shop) survive a crush.
			for (int i = 1; i < 11; i ++)
			{
				spawner.GetComponent<spawn_map_v2>().Inventory[i] = 0;
			}
			
		}
		
		//TELEPORT
		if(teleport == true)
		{
			// Raised by the teleport button in OnGUI. It sends the player to the same point as a
			// crush but leaves the inventory untouched.
			rigidbody.velocity = new Vector3(0,0,0);
			teleport = false;
			mining = false;
			transform.position = new Vector3(10,1,0);
		}
		
		
			//CHECKING FOR LADDER OBJECT IN FRONT
		RaycastHit forward_hit;
		
		// on_ladder and on_elevator are cleared before their rays, so they are true only in frames
		// where the ray hits a matching object.
		on_ladder = false;
		
		Debug.DrawRay(transform.position, transform.forward * 100, Color.green);
		if (Physics.Raycast (transform.position, (transform.forward), out forward_hit))
       		{
       			// Matches objects named "Ladder(Clone)", the name Unity gives instances of a
       			// prefab called Ladder.
       			if(forward_hit.transform.name == "Ladder(Clone)")
   					{
   						on_ladder = true;
   						ladder_differnece = forward_hit.transform.position.y - transform.position.y;
   					}
        	}
			
			RaycastHit down_hit;
		
		on_elevator = false;
		
		Debug.DrawRay(transform.position, -transform.up * 100, Color.green);
		if (Physics.Raycast (transform.position, -(transform.up), out down_hit))
       		{
   					down_object = down_hit.transform;
   					if(down_hit.transform.name == "Elevator_Platform")
   					{
   						on_elevator = true;
   						current_elevator = down_hit.transform;
   					}
   				
   				// The gap below is turned into whole hundredths of a unit. A rounded value of
   				// exactly 3 sets touching_ground, 4 or more clears it, and 2 or less leaves it as
   				// it was. For example, a gap of 0.031 rounds to 3 and grounds the player, while
   				// 0.05 rounds to 5 and clears it.
   				if(Mathf.Round((transform.position.y - down_hit.point.y)*100) == 3)
   				{
   					touching_ground = true;
   				}
   				if(Mathf.Round((transform.position.y - down_hit.point.y)*100) >= 3.1f)
   				{
   					touching_ground = false;
   				}
   		}
   		
   		
   		RaycastHit right_hit;
		
		Debug.DrawRay(transform.position, transform.right * 100, Color.green);
		if (Physics.Raycast (transform.position, (transform.right), out right_hit))
       		{
   					right_object = right_hit.transform;
   				// Hits to the right give a negative difference. A rounded value of -39 or more
   				// sets touching_right, and -40 or less clears it. At exactly -40 both tests pass
   				// and the clear wins because it runs second. For example, a wall 0.35 ahead gives
   				// -35 and blocks moving right.
   				if(Mathf.Round((transform.position.x - right_hit.point.x)*100) >= -40)
   				{
   					touching_right = true;
   				}
   				if(Mathf.Round((transform.position.x - right_hit.point.x)*100) <= -39.9f)
   				{
   					touching_right = false;
   				}
   		}
   		
   		
   		RaycastHit left_hit;
		
		Debug.DrawRay(transform.position, -transform.right * 100, Color.green);
		if (Physics.Raycast (transform.position, -(transform.right), out left_hit))
       		{
   					left_object = left_hit.transform;
   				// Mirror of the right check with a positive difference: a rounded value of 29 or
   				// less sets touching_left and 30 or more clears it. At 30 both tests pass and the
   				// flag ends false.
   				if(Mathf.Round((transform.position.x - left_hit.point.x)*100) <= 30)
   				{
   					touching_left = true;
   				}
   				if(Mathf.Round((transform.position.x - left_hit.point.x)*100) >= 29.9f)
   				{
   					touching_left = false;
   				}
   		}
   		
   		
   		RaycastHit up_hit;
		
		Debug.DrawRay(transform.position, transform.up * 100, Color.green);
		if (Physics.Raycast (transform.position, (transform.up), out up_hit))
       		{
   					up_object = up_hit.transform;
   				// Only a rounded gap of exactly -97 (a ceiling about 0.97 above) sets touching_up.
   				// A value of -98 or further clears it, and anything closer than -97 keeps the
   				// previous value.
   				if(Mathf.Round((transform.position.y - up_hit.point.y)*100) == -97)
   				{
   					touching_up = true;
   				}
   				if(Mathf.Round((transform.position.y - up_hit.point.y)*100) <= -98)
   				{
   					touching_up = false;
   				}
   		}
			
			

			
			
			
			
			
			
	//LADDER FUNCTION
	
		Ladder();
	
		// Runs after Android_Move, so a held keyboard direction replaces the x velocity that the
		// touch code zeroed earlier in the same frame.
		Computer_Move();
	
	}
	
	/// <summary>
	/// While on a ladder, gravity is off and vertical velocity is zeroed, so the player moves only
	/// by 1.5 units per second steps driven by ladder_up and ladder_down. Gravity returns in the
	/// first frame that on_ladder is false. The same two flags also drive the elevator under the
	/// player.
	/// </summary>
	public void Ladder()
	{
		if(on_ladder == true)
		{
			rigidbody.useGravity = false;
			Vector3 velocity = rigidbody.velocity;
			velocity.y = 0;
			rigidbody.velocity = velocity;
			
			if(ladder_up == true)
			{
				Vector3 position = transform.position;
				position.y = transform.position.y + Time.deltaTime * 1.5f;
				transform.position = position;
			}
			
			if(ladder_down == true)
			{
				Vector3 position = transform.position;
				position.y = transform.position.y -  Time.deltaTime * 1.5f;
				transform.position = position;
			}
		}
		
		if(on_ladder == false)
		{
			rigidbody.useGravity = true;
		}
		
		// The last elevator's flags are cleared every frame and set again only while the down ray
		// still finds it, so lifting the finger or stepping off stops the command.
		// current_elevator keeps pointing at the last platform after the player leaves it.
		if(current_elevator != null)
		{
			current_elevator.GetComponent<Elevator_Platform>().down = false;
			current_elevator.GetComponent<Elevator_Platform>().up = false;
		}
		
		if(on_elevator == true)
		{
			if(ladder_up == true)
			{
				current_elevator.GetComponent<Elevator_Platform>().up = true;
			}
			
			if(ladder_down == true)
			{
				current_elevator.GetComponent<Elevator_Platform>().down = true;
			}
		}
		
	}
	
	/// <summary>
	/// Draws the up and down targets as plain boxes, and Android_Move reads presses from raw touch
	/// positions. Its y ranges are these rectangles flipped from GUI (top-down) to touch
	/// (bottom-up) coordinates. For example, UP spans GUI y h/2-200 to h/2-50, which is touch y
	/// h/2+50 to h/2+200.
	/// </summary>
	public void Ladder_GUI()
	{
		
	
		
		if(on_ladder == true)
		{
		
		
			GUI.Box(new Rect(Screen.width - 320 * sf_width, Screen.height/2 - 200 * sf_height, 150 * sf_width, 150 * sf_height),
        		UP, style);
        		
        	GUI.Box(new Rect(Screen.width - 320 * sf_width, Screen.height/2 - 40 * sf_height, 150 * sf_width, 150 * sf_height),
        		Down, style);
		}
        
        if(on_elevator == true)
		{
		
		
			GUI.Box(new Rect(Screen.width - 320 * sf_width, Screen.height/2 - 200 * sf_height, 150 * sf_width, 150 * sf_height),
        		UP, style);
        		
        	GUI.Box(new Rect(Screen.width - 320 * sf_width, Screen.height/2 - 40 * sf_height, 150 * sf_width, 150 * sf_height),
        		Down, style);
		}
	}
	
	
    /// <summary>
    /// Picks clips from the state flags. While mining, only the block-based picking clip and facing
    /// are applied.
    /// </summary>
    public void Animate()
	{
		if(!mining)
		{
			if(!jumping)
	    	{
	    		// While Miner_Picking_Up is still playing on a ladder after mining ends, the
	    		// player is pushed 0.2 units down every frame.
	    		if(player_animation.animation.IsPlaying("Miner_Picking_Up") && on_ladder == true)
	    		{
					Vector3 position = transform.position;
					position.y = transform.position.y - 0.2f;
					transform.position = position;
	    		}
	    	
	    	if(on_ladder == false)
	    	{
	    		if(moving == false)
	    		{
	    			player_animation.animation.Play("Miner_Idle");
	    		}
	    		
	    		if(moving == true)
	    		{
	    			if(moving_right == true)
	    			{
	    				player_animation.animation.Play("Miner_Walking");
	    				Vector3 angles = player_animation.eulerAngles;
	    				angles.y = 90;
	    				player_animation.eulerAngles = angles;
	    			}
	    			
	    			if(moving_left == true)
	    			{
	    				player_animation.animation.Play("Miner_Walking");
	    				Vector3 angles = player_animation.eulerAngles;
	    				angles.y = -90;
	    				player_animation.eulerAngles = angles;
	    			}
	    		}
	    	}
	    	
	    	}
	    	
	    	// jump is a one-shot latch. Android_Move clears it when a jump starts, the first frame
	    	// here plays Miner_Jumping and sets it, and Miner_InAir follows once that clip ends.
	    	// This continues until touching_ground ends the jump.
	    	if(jumping == true)
	    	{
	    		if(jump == false)
	    		{
	    			player_animation.animation.Play("Miner_Jumping");
	    			jump = true;
	    		}
	    		
	    		if(!player_animation.animation.IsPlaying("Miner_Jumping"))
	    		{
	    			player_animation.animation.Play("Miner_InAir");
	    		}
	    		
	    		
	    		if(touching_ground == true)
	    		{
	    			jumping = false;
	    		}
	    	}
	    	
	    	// Both climb directions use Miner_Climb. With neither pressed, the animation is
	    	// stopped and Miner_Climb_Idle plays.
	    	if(on_ladder == true)
	    	{
	    		if(ladder_down == false && ladder_up == false)
	    		{
	    			player_animation.animation.Stop();
	    			player_animation.animation.Play("Miner_Climb_Idle");
	    		}
	    	
		    	if(ladder_down == true)
		    	{
				    	player_animation.animation.Play("Miner_Climb");
		    	}
		    	
		    	if(ladder_up == true)
		    	{
				    	player_animation.animation.Play("Miner_Climb");
		    	}
	    	
	    	}
		}
    	
    	if(mining == true)
    	{
    		if(block == 1)
    		{
    			player_animation.animation.Play("Miner_Picking");
    			Vector3 angles = player_animation.eulerAngles;
    			angles.y = 90;
    			player_animation.eulerAngles = angles;
    		}
    		
    		if(block == 2)
    		{
    			player_animation.animation.Play("Miner_Picking");
    			Vector3 angles = player_animation.eulerAngles;
    			angles.y = -90;
    			player_animation.eulerAngles = angles;
    		}
    		
    		if(block == 3)
    		{
    			player_animation.animation.Play("Miner_Picking_Down");
    		}
    		
    		if(block == 4)
    		{
    			player_animation.animation.Play("Miner_Picking_Up");
    		}
    	}
	}
	
	
	/// <summary>
	/// store_av is true only inside x 8 to 12 and y 0 to 1, with the bounds included. The crush and
	/// teleport point (10,1,0) lies on the top edge.
	/// </summary>
	public void Store()
	{
	//STORE FUNCTION
	
	store_av = false;
	
	
	
	
	if(transform.position.x >= 8)
	{
		if(transform.position.x <= 12)
		{
			if(transform.position.y >= 0)
			{
				if(transform.position.y <= 1)
				{
					store_av = true;
				}
			}
		}
	}
	
	
	}
	
	/// <summary>
	/// While the shop is closed, only the Enter_Store button shows, and only inside the store zone.
	/// Each purchase compares the spawner's money with its Inventory_Cost entry and does nothing
	/// when money is lower. Only the pickaxe has an upper limit.
	/// </summary>
	public void Store_GUI()
	{
		if(store_open == false)
		{
			if(store_av == true)
			{
				if (GUI.Button(new Rect(Screen.width/2 - 75 * sf_width, Screen.height - 300 * sf_height, 150 * sf_width, 150 * sf_height), Enter_Store, style)) {
				store_open = true;
				}
			}
	    }
		
		if(store_open == true)
		    {
					//BACKGROUND
		    	GUI.Box(new Rect(Screen.width/2 - 256 * sf_width, 80 * sf_height, 512 * sf_width,512 * sf_height),
     			 store_graphics, style);
     			 
     			 	//MOUNEY DISPLAY
		        GUI.Box(new Rect(Screen.width/2 - 190 * sf_width, 190 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + Total_Sale , style);
		        
		        
		        
					//FIRST COLUMN
		        
		        
		        //SELL ORES
		        if (GUI.Button(new Rect(Screen.width/2 - 216 * sf_width, 130 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	// Only raises sell_ores on the spawner; money and Inventory are not changed
		        	// here.
		        	spawner.GetComponent<spawn_map_v2>().sell_ores = true;
		        }
		        
		        
		        //LADDERS
		        GUI.Box(new Rect(Screen.width/2 - 15 * sf_width, 190 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + spawner.GetComponent<spawn_map_v2>().Inventory[13], style);
		        
		        // Adds one to Inventory[13], the count that the ladder button in OnGUI spends.
		        if (GUI.Button(new Rect(Screen.width/2 - 75 * sf_width, 130 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	if(spawner.GetComponent<spawn_map_v2>().money >= spawner.GetComponent<spawn_map_v2>().Inventory_Cost[13])
					{
						spawner.GetComponent<spawn_map_v2>().Inventory[13] = spawner.GetComponent<spawn_map_v2>().Inventory[13] + 1;
						spawner.GetComponent<spawn_map_v2>().money = spawner.GetComponent<spawn_map_v2>().money -
						spawner.GetComponent<spawn_map_v2>().Inventory_Cost[13];
					}
			    }
			    
			    
			    //DYNAMYTE
		        GUI.Box(new Rect(Screen.width/2 - 160 * sf_width, 305 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + spawner.GetComponent<spawn_map_v2>().Inventory[16], style);
		        
		        // Adds to Inventory[16], which is the count that OnGUI's long elevator button
		        // spends.
		        if (GUI.Button(new Rect(Screen.width/2 -216 * sf_width, 240 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	if(spawner.GetComponent<spawn_map_v2>().money >= spawner.GetComponent<spawn_map_v2>().Inventory_Cost[16])
					{
						spawner.GetComponent<spawn_map_v2>().Inventory[16] = spawner.GetComponent<spawn_map_v2>().Inventory[16] + 1;
						spawner.GetComponent<spawn_map_v2>().money = spawner.GetComponent<spawn_map_v2>().money -
						spawner.GetComponent<spawn_map_v2>().Inventory_Cost[16];
					}
			    }
			    
			    
			    //ELEVATORS
			    GUI.Box(new Rect(Screen.width/2 - 15 * sf_width, 305 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + spawner.GetComponent<spawn_map_v2>().Inventory[15], style);
		        
		        // Inventory[15] is the count that the short elevator button in OnGUI spends.
		        if (GUI.Button(new Rect(Screen.width/2 - 75 * sf_width, 240 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	if(spawner.GetComponent<spawn_map_v2>().money >= spawner.GetComponent<spawn_map_v2>().Inventory_Cost[15])
					{
						spawner.GetComponent<spawn_map_v2>().Inventory[15] = spawner.GetComponent<spawn_map_v2>().Inventory[15] + 1;
						spawner.GetComponent<spawn_map_v2>().money = spawner.GetComponent<spawn_map_v2>().money -
						spawner.GetComponent<spawn_map_v2>().Inventory_Cost[15];
					}
			    }
			    
			    
			    
			    
			    //SECOND COLUMN
			    
			    //LANTERN
			    GUI.Box(new Rect(Screen.width/2 + 140 * sf_width, 190 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + spawner.GetComponent<spawn_map_v2>().Inventory[12], style);
		        
		        // Inventory[12] is the lantern count spent by the lantern button in OnGUI.
		        if (GUI.Button(new Rect(Screen.width/2 + 70 * sf_width, 130 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	if(spawner.GetComponent<spawn_map_v2>().money >= spawner.GetComponent<spawn_map_v2>().Inventory_Cost[12])
					{
						spawner.GetComponent<spawn_map_v2>().Inventory[12] = spawner.GetComponent<spawn_map_v2>().Inventory[12] + 1;
						spawner.GetComponent<spawn_map_v2>().money = spawner.GetComponent<spawn_map_v2>().money -
						spawner.GetComponent<spawn_map_v2>().Inventory_Cost[12];
					}
			    }
			    
			    
			    
			    
			    //BAG
			    GUI.Box(new Rect(Screen.width/2 - 10 * sf_width, 415 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + spawner.GetComponent<spawn_map_v2>().max_inventory, style);
		        
		        // Costs Inventory_Cost[17] and adds 5 to both max_inventory and Inventory[0], the
		        // value a crush resets to max_inventory, so the gap between them is kept.
		        // Inventory[17] mirrors the new maximum.
		        if (GUI.Button(new Rect(Screen.width/2 - 75 * sf_width, 355 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	if(spawner.GetComponent<spawn_map_v2>().money >= spawner.GetComponent<spawn_map_v2>().Inventory_Cost[17])
					{
						spawner.GetComponent<spawn_map_v2>().max_inventory = spawner.GetComponent<spawn_map_v2>().max_inventory + 5;
						spawner.GetComponent<spawn_map_v2>().Inventory[0] = spawner.GetComponent<spawn_map_v2>().Inventory[0] + 5;
						spawner.GetComponent<spawn_map_v2>().Inventory[17] = spawner.GetComponent<spawn_map_v2>().max_inventory;
						spawner.GetComponent<spawn_map_v2>().money = spawner.GetComponent<spawn_map_v2>().money -
						spawner.GetComponent<spawn_map_v2>().Inventory_Cost[17];
					}
			    }
			    
			    
			    //PICKAXE
			   	GUI.Box(new Rect(Screen.width/2 + 150 * sf_width, 415 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + spawner.GetComponent<spawn_map_v2>().pickaxe_strength, style);
		        
		        if (GUI.Button(new Rect(Screen.width/2 + 70 * sf_width, 355 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	// Steps of 0.5 are allowed only while strength is at most 3.5, so from 3.5 the
		        	// last step reaches 4.0. Any value above 3.5 stops further purchases. The cost
		        	// is Inventory_Cost[19].
		        	if(spawner.GetComponent<spawn_map_v2>().pickaxe_strength <= 3.5f && spawner.GetComponent<spawn_map_v2>().money >= spawner.GetComponent<spawn_map_v2>().Inventory_Cost[19])
					{
						spawner.GetComponent<spawn_map_v2>().pickaxe_strength = spawner.GetComponent<spawn_map_v2>().pickaxe_strength + 0.5f;
						spawner.GetComponent<spawn_map_v2>().money = spawner.GetComponent<spawn_map_v2>().money -
						spawner.GetComponent<spawn_map_v2>().Inventory_Cost[19];
					}
			    }
			    
			    
			    //TELEPORT
			    GUI.Box(new Rect(Screen.width/2 + 150 * sf_width, 305 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + spawner.GetComponent<spawn_map_v2>().Inventory[18], style);
		        
		        // Inventory[18] is the count spent by the teleport button in OnGUI.
		        if (GUI.Button(new Rect(Screen.width/2 + 70 * sf_width, 240 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	if(spawner.GetComponent<spawn_map_v2>().money >= spawner.GetComponent<spawn_map_v2>().Inventory_Cost[18])
					{
						spawner.GetComponent<spawn_map_v2>().Inventory[18] = spawner.GetComponent<spawn_map_v2>().Inventory[18] + 1;
						spawner.GetComponent<spawn_map_v2>().money = spawner.GetComponent<spawn_map_v2>().money -
						spawner.GetComponent<spawn_map_v2>().Inventory_Cost[18];
					}
			    }
			    
			    
			    
			    
			    
			    //THIRD COLUMN
			    
			    //AIR
			    GUI.Box(new Rect(Screen.width/2 - 160 * sf_width, 415 * sf_height, 100 * sf_width,50 * sf_height),
		        "" + spawner.GetComponent<spawn_map_v2>().Inventory[14], style);
		        
		        // Inventory[14] is the count that the dynamite button in OnGUI spends.
		        if (GUI.Button(new Rect(Screen.width/2 - 216 * sf_width, 355 * sf_height, 120 * sf_width, 100 * sf_height), "", style)) 
		        {	
		        	if(spawner.GetComponent<spawn_map_v2>().money >= spawner.GetComponent<spawn_map_v2>().Inventory_Cost[14])
					{
						spawner.GetComponent<spawn_map_v2>().Inventory[14] = spawner.GetComponent<spawn_map_v2>().Inventory[14] + 1;
						spawner.GetComponent<spawn_map_v2>().money = spawner.GetComponent<spawn_map_v2>().money -
						spawner.GetComponent<spawn_map_v2>().Inventory_Cost[14];
					}
			    }
			    
			    
			    
			    //EXIT
		        if (GUI.Button(new Rect(Screen.width/2 - 55 * sf_width, 480 * sf_height, 240 * sf_width, 70 * sf_height), "", style)) 
		        {	
		        	// Only closes the panel. Leaving the store zone also closes it through Update.
		        	store_open = false;
		        	
		        }
			}
	}

	
	/// <summary>
	/// Keyboard path using the virtual buttons Right, Left, Down, Up and Jump. Pressing toward a
	/// touching side whose hit object has a Brick_Control sets being_mined instead of moving: it is
	/// true while the button is held and cleared on release. The object checks use Unity's object
	/// truth test, so destroyed objects are skipped.
	/// </summary>
	public void Computer_Move()
	{
			if(touching_right == true && right_object && right_object.GetComponent<Brick_Control>())
		{
		if(Input.GetButton("Right"))
			{
				right_object.GetComponent<Brick_Control>().being_mined = true;
			}
		

		if(Input.GetButtonUp("Right"))
			{
				right_object.GetComponent<Brick_Control>().being_mined = false;
			}
		}
		
		
		if(touching_left == true && left_object && left_object.GetComponent<Brick_Control>())
		{
		if(Input.GetButton("Left"))
			{
				left_object.GetComponent<Brick_Control>().being_mined = true;
			}
		

		if(Input.GetButtonUp("Left"))
			{
				left_object.GetComponent<Brick_Control>().being_mined = false;
			}
		}
		
		if(touching_ground == true && down_object && down_object.GetComponent<Brick_Control>())
		{
		if(Input.GetButton("Down"))
			{
				down_object.GetComponent<Brick_Control>().being_mined = true;
			}
		

		if(Input.GetButtonUp("Down"))
			{
				down_object.GetComponent<Brick_Control>().being_mined = false;
			}
		}
		
		
		if(touching_up == true && up_object && up_object.GetComponent<Brick_Control>())
		{
		if(Input.GetButton("Up"))
			{
				up_object.GetComponent<Brick_Control>().being_mined = true;
			}
		

		if(Input.GetButtonUp("Up"))
			{
				up_object.GetComponent<Brick_Control>().being_mined = false;
			}
		}
		
	// Velocity is set, not added: holding the button gives a steady 3 units per second and
	// releasing it sets x to 0. When that side is touching, the key leaves velocity alone.
	if(touching_right == false)
	{
		if(Input.GetButton("Right"))
		{
			Vector3 velocity = rigidbody.velocity;
			velocity.x = 3;
			rigidbody.velocity = velocity;
		}

		if(Input.GetButtonUp("Right"))
		{
			Vector3 velocity = rigidbody.velocity;
			velocity.x = 0;
			rigidbody.velocity = velocity;
		}
	}
	
	if(touching_left == false)
	{
		if(Input.GetButton("Left"))
		{
			Vector3 velocity = rigidbody.velocity;
			velocity.x = -3;
			rigidbody.velocity = velocity;
		}

		if(Input.GetButtonUp("Left"))
		{
			Vector3 velocity = rigidbody.velocity;
			velocity.x = 0;
			rigidbody.velocity = velocity;
		}
	}
       
       // Fires on release of Jump with an upward speed of 5.3 and clears touching_ground at once.
       // Unlike the touch jump, it leaves jumping and jump unchanged.
       if(touching_ground == true)
       {	
		if(Input.GetButtonUp("Jump"))
		{
			Vector3 velocity = rigidbody.velocity;
			velocity.y = 5.3f;
			rigidbody.velocity = velocity;
			touching_ground = false;
		}
	}
	}
	
	
	
	/// <summary>
	/// Reads at most the first two touches and tests each against fixed screen zones that match the
	/// boxes drawn in OnGUI and Ladder_GUI. All move and ladder flags and the x velocity are reset
	/// first, so they hold only while a finger stays in a zone. The touch y axis starts at the
	/// bottom of the screen, unlike GUI.
	/// </summary>
	public void Android_Move()
	{
		moving = false;
		moving_right = false;
		moving_left = false;
		ladder_up = false;
		ladder_down = false;
		
		int touches =  Input.touchCount;
		// A missing touch stays at position (0,0). Every zone below needs x above 0 or further
		// right, so an absent touch triggers nothing.
		Touch touch = default(Touch); 
    	Touch touch2 = default(Touch);
    	
    	Vector3 stop_velocity = rigidbody.velocity;
    	stop_velocity.x = 0;
    	rigidbody.velocity = stop_velocity;
    	
    	if(touches >= 1)
    	{
    	 touch = Input.GetTouch(0);
    	}
    	
    	if(touches > 1)
    	{
    		touch2 = Input.GetTouch(1);
    	}
    	
    	
    	//LADDER BUTTONS
    	if(touch.position.x > Screen.width - 320 * sf_width)
    	{
    		if(touch.position.x < Screen.width - 170 * sf_width)
    		{
    			if(touch.position.y > Screen.height/2 + 50 * sf_height)
    			{
    				if(touch.position.y < Screen.height/2 + 200 * sf_height)
    				{
    					ladder_up = true;
    				}
    			}
    		}
    	}
    	
    	// Down zone: same x range, with y from h/2-110 to h/2+40, matching the DOWN box drawn 40
    	// below the middle. On 1280x720 that is y 250 to 400.
    	if(touch.position.x > Screen.width - 320 * sf_width)
    	{
    		if(touch.position.x < Screen.width - 170 * sf_width)
    		{
    			if(touch.position.y > Screen.height/2 - 110 * sf_height)
    			{
    				if(touch.position.y < Screen.height/2 + 40 * sf_height)
    				{
    					ladder_down = true;
    				}
    			}
    		}
    	}
    	
       //LEFT BUTTON
       
       if(touch.position.x > 0)
		{
		// Left zone: x 0 to 110 scaled, narrower than the 200-wide left box. Its y range of 10 to
		// 130 from the bottom matches the box.
		if(touch.position.x < 110 * sf_width)
		{	
			if(touch.position.y > 10 * sf_height)
			{
				if(touch.position.y < 130 * sf_height)
				{
					if(touching_left == false)
					{
			moving = true;
			moving_left = true;
			Vector3 velocity = rigidbody.velocity;
			velocity.x = -3;
       		rigidbody.velocity = velocity;
       			}
       				}
       			}
       		}
       	}
       	
       	
       	//RIGHT BUTTON
       	if(touch.position.x > Screen.width - 420 * sf_width)
       	{
		// Right zone: runs to w-210, 10 pixels wider than the drawn box, and the jump zone begins
		// at that same edge.
		if(touch.position.x < Screen.width - 210 * sf_width)
		{
			if(touch.position.y > 10 * sf_height)
			{
				if(touch.position.y < 130 * sf_height)
				{
					if(touching_right == false)
					{
					moving = true;
					moving_right = true;
					Vector3 velocity = rigidbody.velocity;
					velocity.x = 3;
       				rigidbody.velocity = velocity;
					}
				}
			}
		}
		}
       
       //JUMP
       if(touch.position.x > Screen.width - 210 * sf_width)
       	{
		// A touch jump sets an upward speed of 5.4 (the keyboard uses 5.3). It clears jump so
		// Animate replays Miner_Jumping, sets jumping, and clears touching_ground.
		if(touch.position.x < Screen.width - 10 * sf_width)
		{
			if(touch.position.y > 10 * sf_height)
			{
				if(touch.position.y < 130 * sf_height)
				{
					if(touching_ground == true)
		{
		jump = false;
		jumping = true;
		Vector3 velocity = rigidbody.velocity;
		velocity.y = 5.4f;
		rigidbody.velocity = velocity;
		touching_ground = false;
		}
		}
		}
		}
		}
		
		
		//tOUCH 2
		
		
		
		
		//LADDER BUTTONS
    	if(touch2.position.x > Screen.width - 320 * sf_width)
    	{
    		// The second touch repeats the same zones, so one thumb can hold a direction while the
    		// other jumps or climbs.
    		if(touch2.position.x < Screen.width - 170 * sf_width)
    		{
    			if(touch2.position.y > Screen.height/2 - 110 * sf_height)
    			{
    				if(touch2.position.y < Screen.height/2 + 40 * sf_height)
    				{
    					ladder_down = true;
    				}
    			}
    		}
    	}
    	
    	if(touch2.position.x > Screen.width - 320 * sf_width)
    	{
    		if(touch2.position.x < Screen.width - 170 * sf_width)
    		{
    			if(touch2.position.y > Screen.height/2 + 50 * sf_height)
    			{
    				if(touch2.position.y < Screen.height/2 + 200 * sf_height)
    				{
    					ladder_up = true;
    				}
    			}
    		}
    	}
    	
       //LEFT BUTTON
       
       if(touch2.position.x > 0)
		{
		if(touch2.position.x < 110 * sf_width)
		{	
			if(touch2.position.y > 10 * sf_height)
			{
				if(touch2.position.y < 130 * sf_height)
				{
					if(touching_left == false)
					{
			moving = true;
			moving_left = true;
			Vector3 velocity = rigidbody.velocity;
			velocity.x = -3;
       		rigidbody.velocity = velocity;
       			}
       				}
       			}
       		}
       	}
       	
       	
       	//RIGHT BUTTON
       	if(touch2.position.x > Screen.width - 420 * sf_width)
       	{
		if(touch2.position.x < Screen.width - 210 * sf_width)
		{
			if(touch2.position.y > 10 * sf_height)
			{
				if(touch2.position.y < 130 * sf_height)
				{
					if(touching_right == false)
					{
					moving = true;
					moving_right = true;
					Vector3 velocity = rigidbody.velocity;
					velocity.x = 3;
       				rigidbody.velocity = velocity;
					}
				}
			}
		}
		}
       
       //JUMP
       if(touch2.position.x > Screen.width - 210 * sf_width)
       	{
		if(touch2.position.x < Screen.width - 10 * sf_width)
		{
			if(touch2.position.y > 10 * sf_height)
			{
				if(touch2.position.y < 130 * sf_height)
				{
					if(touching_ground == true)
		{
		jump = false;
		jumping = true;
		Vector3 velocity = rigidbody.velocity;
		velocity.y = 5.4f;
		rigidbody.velocity = velocity;
		touching_ground = false;
		}
		}
		}
		}
		}
	}
	
	
	
	/// <summary>
	/// Nothing is drawn while the spawner reports loading_map, main_menu or settings. GUI.Button
	/// comes first in each &amp;&amp; condition, so the item buttons are always drawn and the extra
	/// conditions only decide whether a click counts.
	/// </summary>
	public void OnGUI () {
	
	if(!spawner.GetComponent<spawn_map_v2>().loading_map)
	{
	if(!spawner.GetComponent<spawn_map_v2>().main_menu)
	{
	if(!spawner.GetComponent<spawn_map_v2>().settings)
	{
	//LADDER STUFF
	
	Ladder_GUI();
	
	
	
	//STORE STUFF
	
	Store_GUI();
	
	
	
	
	//GUI
	
	
	if (GUI.Button(new Rect(10 * sf_width, 10 * sf_height, 150 * sf_width, 150 * sf_height),
    	Lantern_Texture, style)) 
    	{
    		// Spends one lantern. The placement snaps x to the nearest whole unit and y to the
    		// nearest whole unit minus 0.5, rotates to (270,180), then lifts it 0.6 and sets z to
    		// 0.4. For example, a player at (3.4, -2.6) gives (3, -2.9, 0.4).
    		if(spawner.GetComponent<spawn_map_v2>().Inventory[12] >= 1)
			{
				spawner.GetComponent<spawn_map_v2>().Inventory[12] =
				spawner.GetComponent<spawn_map_v2>().Inventory[12] - 1;
				
			Vector3 place = transform.position;
			place.x = Mathf.Round(place.x);
			place.y = Mathf.Round(place.y) - 0.5f;
				Transform _lantern = (Transform)Instantiate(lantern, place, Quaternion.identity);
				Vector3 lantern_angles = _lantern.eulerAngles;
				lantern_angles.x = 270;
				_lantern.eulerAngles = lantern_angles;
				lantern_angles = _lantern.eulerAngles;
				lantern_angles.y = 180;
				_lantern.eulerAngles = lantern_angles;
				Vector3 lantern_position = _lantern.position;
				lantern_position.y = _lantern.position.y + 0.6f;
				_lantern.position = lantern_position;
				lantern_position = _lantern.position;
				lantern_position.z = 0.4f;
				_lantern.position = lantern_position;
				// A null stays after the last lantern: Brick_Control walks them until it meets one.
				if(latern_on + 1 >= laterns.Length) System.Array.Resize(ref laterns, laterns.Length * 2);
				// Resizing when latern_on + 1 reaches the length keeps that trailing null. For
				// example, a length of 4 with 3 stored doubles to 8 before storing at index 3,
				// leaving index 4 empty.
				laterns[latern_on] = _lantern;
				latern_on++;	
			}
    	}
    	
    	
    	if (GUI.Button(new Rect(10 * sf_width, 170 * sf_height, 150 * sf_width, 150 * sf_height),
    	SElevator, style) && on_ladder == false && on_elevator == false)
    	{
    		// Short elevators spend Inventory[15]. Placing is refused on a ladder, on an elevator,
    		// and within 6 units of the store.
    		if(spawner.GetComponent<spawn_map_v2>().Inventory[15] >= 1)
			{
				if(store_distance >= 6)
				{
					spawner.GetComponent<spawn_map_v2>().Inventory[15] =
					spawner.GetComponent<spawn_map_v2>().Inventory[15] - 1;
					
					Vector3 place = transform.position;
					// The 0.03 lift before rounding pushes heights just under a half up to the
					// next whole unit. For example, y 2.48 becomes 2.51 and rounds to 3 instead of
					// 2.
					place.y = place.y + 0.03f;
					
					place.x = Mathf.Round(place.x);
					place.y = Mathf.Round(place.y);
					Transform _Elevator = (Transform)Instantiate(short_elevator, place, Quaternion.identity);
					Vector3 elevator_position = _Elevator.position;
					elevator_position.z = 0;
					_Elevator.position = elevator_position;
					if(Short_num >= Short_Ele.Length) System.Array.Resize(ref Short_Ele, Short_Ele.Length * 2);
					Short_Ele[Short_num] = _Elevator;
					Short_num++;
				}
			}
    	}
    	
    	if (GUI.Button(new Rect(10 * sf_width, 330 * sf_height, 150 * sf_width, 150 * sf_height),
    	LElevator, style) && on_ladder == false && on_elevator == false)
    	{
    		// Long elevators spend Inventory[16], with the same limits and snapping as the short
    		// one.
    		if(spawner.GetComponent<spawn_map_v2>().Inventory[16] >= 1)
			{
			if(store_distance >= 6)
				{
				spawner.GetComponent<spawn_map_v2>().Inventory[16] =
				spawner.GetComponent<spawn_map_v2>().Inventory[16] - 1;
				
				Vector3 place = transform.position;
				place.y = place.y + 0.03f;
				
				place.x = Mathf.Round(place.x);
				place.y = Mathf.Round(place.y);
				Transform _Elevator = (Transform)Instantiate(long_elevator, place, Quaternion.identity);
				Vector3 elevator_position = _Elevator.position;
				elevator_position.z = 0;
				_Elevator.position = elevator_position;
				if(Long_num >= Long_Ele.Length) System.Array.Resize(ref Long_Ele, Long_Ele.Length * 2);
				Long_Ele[Long_num] = _Elevator;
				Long_num++;
				}
			}
    	}
    	
    	
    	
    	
    	if (GUI.Button(new Rect(Screen.width - 160 * sf_width, 10 * sf_height, 150 * sf_width, 150 * sf_height),
    	Ladder_Texture, style)) 
    	
    	{
    		// With no ladder ahead, the difference is set to -0.6 so the test below passes. With
    		// one ahead, the ladder's position must be at least 0.4 below the player. Placement
    		// also needs the player at y 0.4 or lower.
    		if(on_ladder == false)
    		{
    			ladder_differnece = -0.6f;
    		}
    		if(transform.position.y <= 0.4f)
    		{
    		if(on_elevator == false)
    		{
    			if(spawner.GetComponent<spawn_map_v2>().Inventory[13] >= 1)
				{
    				if(ladder_differnece <= -0.4f)
					{
				spawner.GetComponent<spawn_map_v2>().Inventory[13] =
				spawner.GetComponent<spawn_map_v2>().Inventory[13] - 1;
				
			// Example: a player at (5.2, -1.4, 0) gives y -1.07, which rounds to -1, minus 0.5,
			// then plus 0.47. The ladder sits at (5, -1.03, 0.4), since Update keeps the player at
			// z = 0.
			Vector3 place = transform.position;
			place.y = place.y + 0.33f;
			place.x = Mathf.Round(place.x);
			place.y = Mathf.Round(place.y) - 0.5f;
				Transform _ladder = (Transform)Instantiate(ladder, place, Quaternion.identity);
				Vector3 ladder_angles = _ladder.eulerAngles;
				ladder_angles.x = 270;
				_ladder.eulerAngles = ladder_angles;
				ladder_angles = _ladder.eulerAngles;
				ladder_angles.y = 180;
				_ladder.eulerAngles = ladder_angles;
				Vector3 ladder_position = _ladder.position;
				ladder_position.y = _ladder.position.y + 0.47f;
				_ladder.position = ladder_position;
				ladder_position = _ladder.position;
				ladder_position.z = _ladder.position.z + 0.4f;
				_ladder.position = ladder_position;
				if(ladder_num >= Ladders.Length) System.Array.Resize(ref Ladders, Ladders.Length * 2);
				Ladders[ladder_num] = _ladder;
				ladder_num++;
				}
				}
			}
    		}
    	}
    	
    	
    	
    	if (GUI.Button(new Rect(Screen.width - 160 * sf_width, 170 * sf_height, 150 * sf_width, 150 * sf_height),
    	Dynamyte_Texture, style)) 
    	
    	{
    		// Dynamite spends Inventory[14] and is snapped to whole x and y at z 0. Only the
    		// newest instance is kept in current_dynamyte.
    		if(spawner.GetComponent<spawn_map_v2>().Inventory[14] >= 1)
			{
				if(store_distance >= 6)
				{
				spawner.GetComponent<spawn_map_v2>().Inventory[14] =
				spawner.GetComponent<spawn_map_v2>().Inventory[14] - 1;
				
				Vector3 place = transform.position;
				place.x = Mathf.Round(place.x);
				place.y = Mathf.Round(place.y);
				place.z = 0;
				Transform _dynamyte = (Transform)Instantiate(dynamyte, place, Quaternion.identity);
				current_dynamyte = _dynamyte;
				}
			}
    	}
    	
    	
    	if (GUI.Button(new Rect(Screen.width - 160 * sf_width, 330 * sf_height, 150 * sf_width, 150 * sf_height),
    	Teleport_Texture, style)) 
    	
    	{
    		// No store distance check applies here. The effect is parented to the player, so it
    		// follows the move to (10,1,0) that the next Update makes when it sees teleport.
    		if(spawner.GetComponent<spawn_map_v2>().Inventory[18] >= 1)
			{
			spawner.GetComponent<spawn_map_v2>().Inventory[18] =
			spawner.GetComponent<spawn_map_v2>().Inventory[18] - 1;
				
			Transform _teleport = (Transform)Instantiate(teleport_prefab, transform.position, Quaternion.identity);
			Vector3 teleport_angles = _teleport.transform.eulerAngles;
			teleport_angles.x = -90;
			_teleport.transform.eulerAngles = teleport_angles;
			_teleport.transform.parent = transform;
			teleport = true;
			}
    	}
	
	
	//MOVE BUTTONS
	GUI.Box(new Rect(0, Screen.height - 130 * sf_height, 200 * sf_width, 120 * sf_height),
      left, style);
       
      
       // The move and jump controls are boxes, not buttons: Android_Move reads their touches by
       // position. Change these rectangles and its zones together.
       GUI.Box(new Rect(Screen.width - 420 * sf_width, Screen.height - 130 * sf_height, 200 * sf_width, 120 * sf_height),
  		right, style);
 
 
 		GUI.Box(new Rect(Screen.width - 210 * sf_width, Screen.height - 130 * sf_height, 200 * sf_width, 120 * sf_height),
  		Jump_Texture, style);
	}
	}
	}
	}
	
}
