/*
 * Runs one brick of a grid map held as a flat array in the spawner's spawn_map_v2.map, with 50
 * cells per row: brick_num ±1 is left/right and ±50 is above/below. The code writes 5 into a cell
 * when its brick leaves it, and Mesh_Find reads 5 as an open neighbour. Each frame, unless side is
 * set, bricks near dynamite are removed. Within 10 units of the player, Update then handles the
 * delayed fall of rocks, mining progress, and mesh swaps chosen by Mesh_Find. Lantern shading is
 * skipped when grass is set.
 */
using UnityEngine;

[System.Serializable]
public class Brick_Control : MonoBehaviour
{
	/// <summary>
	/// Set true by Brick_Select.hand_on. It is cleared every frame for rocks and for bricks
	/// numbered 6 to 12.
	/// </summary>
	public bool being_mined;
	public float break_time = 1.0f;
	public float breaking;
	public int brick_num;
	public Transform spawner;
	public int brick_id;
	public bool drop_item;

	// Check Sides Of Mesh

	public bool side;

	/// <summary>
	/// Mesh prefabs that Mesh_Find picks by which neighbours are empty. For example, FLRBT is used
	/// when all four are empty and F when none are.
	/// </summary>
	public Transform F;
	public Transform FR;
	public Transform FL;
	public Transform FT;
	public Transform FB;

	public Transform FRL;
	public Transform FTB;

	public Transform FRT;
	public Transform FLT;
	public Transform FRB;
	public Transform FLB;

	public Transform FLRT;
	public Transform FLRB;
	public Transform FLRBT;

	public Transform FRTB;
	public Transform FLTB;


	public bool advance_mesh;

	public bool left;
	public bool right;
	public bool top;
	public bool bottom;


	/// <summary>
	/// Set by Mesh_Find only when the chosen mesh differs from current_mesh. Update consumes it and
	/// instantiates mesh_change.
	/// </summary>
	public bool change;
	public Transform mesh_change;
	/// <summary>
	/// Code of the mesh last chosen, one of 1–13 or 15–17. It starts at 1, so a brick with all four
	/// neighbours empty causes no swap on its first check.
	/// </summary>
	public int current_mesh = 1;
	public Transform current_obj;
	public Material obj_material;

	/// <summary>
	/// True until the first mesh is made, so the first swap has no current_obj to destroy.
	/// </summary>
	public bool spawn = true;

	public bool rock;

	public bool fall;

	public float delay;

	/// <summary>
	/// Integer row height. It is reset after each one-row fall so the next fall is measured from
	/// the new row.
	/// </summary>
	public int origanal_height;

	public bool grass;

	// Distance Vars //

	public float darkness = 0.1f;

	public Transform Player;
	public float distance;
	public float light_distance = 4.5f;
	public float brightness = 0.5f;
	public int check_latern;
	/// <summary>
	/// Distance to the nearest lantern, truncated to an int.
	/// </summary>
	public int b_distance;
	public bool check_latern_done;

	public Transform PlayerC;
	public float player_distance;

	public void Start() {
		origanal_height = (int)transform.position.y;
	}

	/// <summary>
	/// A falling brick crushes the player when the player is at least 0.3 below it and within 0.4
	/// horizontally.
	/// </summary>
	public void OnCollisionEnter (Collision theCollision){
			if (fall) {
				if (theCollision.gameObject.name == "Player_Control") {
					if (Player.transform.position.y - transform.position.y <= -0.3f) {
						if (Mathf.Abs(Player.transform.position.x - transform.position.x) <= 0.4f) {
							PlayerC.GetComponent<Player_Control_v2>().crushed = true;
						}
					}
				}
			}
	}

	public void Update () {
		if (side == false) {
			check_dynamyte();
		}
		// Beyond 10 units the brick freezes: no falling, mining, mesh or lighting updates. Only
		// the dynamite check above still runs.
		player_distance = Vector3.Distance(Player.transform.position, transform.position);
		if (player_distance <= 10) {
			if (fall) {
				// A falling brick waits 1 second, then drops at 2 units per second.
				delay += Time.deltaTime;
				if (delay >= 1) {
					transform.position = new Vector3(transform.position.x, transform.position.y - Time.deltaTime*2 , transform.position.z);
					if (player_distance <= 0.3f) {
						PlayerC.GetComponent<Player_Control_v2>().crushed = true;
					}
					// After a full row, the brick snaps to the exact integer height, marks its old
					// cell 5, moves brick_num one row down and writes 2 there. If the cell below
					// the new one (old index +100) is already empty, delay starts at 1, so the
					// next fall begins without waiting.
					if (transform.position.y <= origanal_height - 1) {
						fall = false;
						delay = 0;
						if (spawner.GetComponent<spawn_map_v2>().map[brick_num +100] == 5) {
							delay = 1;
						}
						transform.position = new Vector3(transform.position.x, origanal_height - 1 , transform.position.z);
						origanal_height = (int)transform.position.y;
						spawner.GetComponent<spawn_map_v2>().map[brick_num] = 5;
						brick_num += 50;
						spawner.GetComponent<spawn_map_v2>().map[brick_num] = 2;
					}
				}
			}	
			
			
			if (side == false) {
				if (advance_mesh) {
					Mesh_Find();
				}
				
				// Swaps the visible mesh by destroying the previous child, creating mesh_change as
				// a child rotated to x -90 and y 180, and giving it obj_material.
				if (change == true) {
					change =  false;
					if (spawn == false) {
						Destroy(current_obj.gameObject);
					}
					spawn = false;
					Transform mesh = (Transform)Instantiate(mesh_change, transform.position, Quaternion.identity);
					mesh.parent = transform;
					Vector3 angles = mesh.eulerAngles;
					angles.x = -90;
					mesh.eulerAngles = angles;
					angles = mesh.eulerAngles;
					angles.y = 180;
					mesh.eulerAngles = angles;
					mesh.renderer.material = obj_material;
					current_obj = mesh;
				}
				
		// Normal Brick
				
				if (rock == false) {
					if (being_mined == true) {
						// Bricks numbered 6 to 12 cannot be mined. The flag is cleared here, and
						// breaking is reset below.
						if (brick_num >= 6 && brick_num <= 12)	 {
							being_mined = false;
							PlayerC.GetComponent<Player_Control_v2>().mining = false;
						}
						// Progress scales with pickaxe strength. For example, with break_time 1
						// and strength 2 the brick breaks in 0.5 s.
						breaking += Time.deltaTime * spawner.GetComponent<spawn_map_v2>().pickaxe_strength;
						if (breaking >= break_time) {
							spawner.GetComponent<spawn_map_v2>().map[brick_num] = 5;
							// A drop moves one unit from Inventory[0] into Inventory[brick_id].
							// When Inventory[0] is 0 nothing is added, but the brick is still
							// destroyed.
							if (drop_item == true) {
								if (spawner.GetComponent<spawn_map_v2>().Inventory[0] >= 1) {
									spawner.GetComponent<spawn_map_v2>().Inventory[0] = spawner.GetComponent<spawn_map_v2>().Inventory[0] - 1;
									spawner.GetComponent<spawn_map_v2>().Inventory[brick_id] = spawner.GetComponent<spawn_map_v2>().Inventory[brick_id] + 1;
									if(GoogleAnalytics.instance && brick_id > 1)
										GoogleAnalytics.instance.LogScreen("Mined:" + brick_id);
								}
							}
							PlayerC.GetComponent<Player_Control_v2>().mining = false;
							Destroy(gameObject);
						}
					}
					if (being_mined == false) {
						breaking = 0;
					}
				}
				
		// Infinity Brick (Rock)
				
				if (rock == true) {
					// Rocks cannot be mined. They start falling whenever the cell below is empty.
					if (being_mined == true) {
						being_mined = false;
						PlayerC.GetComponent<Player_Control_v2>().mining = false;
					}
					if(spawner.GetComponent<spawn_map_v2>().map[brick_num + 50] == 5) {
						fall = true;
					}
				}
				
		// Light/Dark Control
				
				if (grass == false) {
					// The lantern scan restarts at index 0 every frame.
					check_latern_done = false;
					check_latern = 0;
					Darkness();
					Dim_Lights();
				}
			}
		}
	}

	/// <summary>
	/// Dynamite_Control holds dynamyte_laid true from 3 to 3.4 s. During that window every brick
	/// within 2 units of the dynamite marks its cell empty and destroys itself.
	/// </summary>
	public void check_dynamyte() {
		if (PlayerC.GetComponent<Player_Control_v2>().dynamyte_laid == true) {
			float dynamyte_distance = Vector3.Distance(PlayerC.GetComponent<Player_Control_v2>().current_dynamyte.position, transform.position);
			if (dynamyte_distance <= 2) {
				spawner.GetComponent<spawn_map_v2>().map[brick_num] = 5;
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Recursively walks the player's laterns array until it reaches a null entry. The first
	/// lantern sets b_distance, and any nearer one replaces it. If entry 0 is null, b_distance
	/// keeps its previous value.
	/// </summary>
	public void Darkness() {
		if (PlayerC.GetComponent<Player_Control_v2>().laterns[check_latern] == null) {
			check_latern_done = true;
		}
		if (check_latern_done == false) {
			distance = Vector3.Distance(PlayerC.GetComponent<Player_Control_v2>().laterns[check_latern].position, transform.position);
			if (check_latern == 0) {
				b_distance = (int)distance;
			}
			if (distance <= b_distance) {
				b_distance = (int)distance;
			}
			check_latern ++;
			Darkness();
		}
	}

	/// <summary>
	/// The value named darkness is really the grey level, where 0 is black. It falls off linearly,
	/// so with b_distance 2, light_distance 4.5 and brightness 0.5 it comes to 0.5 − 0.444·0.5 ≈
	/// 0.28.
	/// </summary>
	public void Dim_Lights() {
		if (b_distance <= light_distance) {
			darkness = brightness - (b_distance / light_distance) * brightness;
		}
		if (b_distance >= light_distance + 0.01f) {
			darkness = 0;
		}
		current_obj.renderer.material.color = new Color(darkness,darkness,darkness,1);
	}

	/// <summary>
	/// Marks each side whose neighbour cell holds 5. The left check needs brick_num ≥ 1, the top
	/// check needs ≥ 50, and the bottom check needs ≤ 949.
	/// </summary>
	public void Mesh_Find() {
		left = false;
		right = false;
		top = false;
		bottom = false;
		if (brick_num >= 1) {
			if (spawner.GetComponent<spawn_map_v2>().map[brick_num - 1] == 5) {
				left = true;
			}
		}
		if ( spawner.GetComponent<spawn_map_v2>().map[brick_num + 1] == 5) {
			right = true;
		}
		if (brick_num >= 50) {
			if (spawner.GetComponent<spawn_map_v2>().map[brick_num - 50] == 5) {
				top = true;
			}
		}
		if(brick_num <= 949) {
			if ( spawner.GetComponent<spawn_map_v2>().map[brick_num + 50] == 5) {
				bottom = true;
			}
		}
		
		// 16 Mesh Combo
		
		if (top == true && right == true && left == true && bottom == true) {
			change = true;
			mesh_change = FLRBT;
			if (current_mesh == 1) {
				change = false;
			}
			else {
				current_mesh = 1;
			}
		}
		if (top == false && right == false && left == false && bottom == false) {
			change = true;
			mesh_change = F;
			if (current_mesh == 2) {
				change = false;
			}
			else {
				current_mesh = 2;
			}
		}
		if (top == false && right == false && left == false && bottom == true) {
			change = true;
			mesh_change = FB;
			if (current_mesh == 3) {
				change = false;
			}
			else {
				current_mesh = 3;
			}
		}
		if (top == true && right == false && left == false && bottom == false) {
			change = true;
			mesh_change = FT;
			if (current_mesh == 4) {
				change = false;
			}
			else {
				current_mesh = 4;
			}
		}
		if (top == false && right == false && left == true && bottom == false) {
			change = true;
			mesh_change = FL;
			if (current_mesh == 5) {
				change = false;
			}
			else {
				current_mesh = 5;
			}
		}
		if (top == false && right == true && left == false && bottom == false) {
			change = true;
			mesh_change = FR;
			if (current_mesh == 6) {
				change = false;
			}
			else {
				current_mesh = 6;
			}
		}
		if (top == false && right == true && left == true && bottom == false) {
			change = true;
			mesh_change = FRL;
			if (current_mesh == 7) {
				change = false;
			}
			else {
				current_mesh = 7;
			}
		}
		if (top == true && right == false && left == true && bottom == false) {
			change = true;
			mesh_change = FLT;
			if (current_mesh == 8) {
				change = false;
			}
			else {
				current_mesh = 8;
			}
		}
		if (top == true && right == true && left == false && bottom == false) {
			change = true;
			mesh_change = FRT;
			if (current_mesh == 9) {
				change = false;
			}
			else {
				current_mesh = 9;
			}
		}
		if (top == false && right == true && left == false && bottom == true) {
			change = true;
			mesh_change = FRB;
			if (current_mesh == 10) {
				change = false;
			}
			else {
				current_mesh = 10;
			}
		}
		if (top == false && right == false && left == true && bottom == true) {
			change = true;
			mesh_change = FLB;
			if (current_mesh == 11) {
				change = false;
			}
			else {
				current_mesh = 11;
			}
		}
		if (top == true && right == true && left == true && bottom == false) {
			change = true;
			mesh_change = FLRT;
			if (current_mesh == 12) {
				change = false;
			}
			else {
				current_mesh = 12;
			}
		}
		if (top == false && right == true && left == true && bottom == true) {
			change = true;
			mesh_change = FLRB;
			if (current_mesh == 13) {
				change = false;
			}
			else {
				current_mesh = 13;
			}
		}
		if (top == true && right == true && left == false && bottom == true) {
			change = true;
			mesh_change = FRTB;
			if (current_mesh == 15) {
				change = false;
			}
			else {
				current_mesh = 15;
			}
		}
		if (top == true && right == false && left == true && bottom == true) {
			change = true;
			mesh_change = FLTB;
			if (current_mesh == 16) {
				change = false;
			}
			else {
				current_mesh = 16;
			}
		}
		if (top == true && right == false && left == false && bottom == true) {
			change = true;
			mesh_change = FTB;
			if (current_mesh == 17) {
				change = false;
			}
			else {
				current_mesh = 17;
			}
		}
	}
}
