/*
 * Turns a finished touch into a grid selection when the store, inventory and settings are all
 * closed. Only touches inside a central screen area, with margins scaled from 1280×720, count. The
 * touch is raycast into the scene, the hit is rounded to a cell, the selector moves there and
 * brick_num is computed. hand_on then starts mining if the player touches that brick on some side.
 */
using UnityEngine;

[System.Serializable]
public class Brick_Select : MonoBehaviour
{
	public Transform Selector;
	public Vector3 select_pos = new Vector3(0,0,0);
	public int brick_num;
	public Transform spawner;
	public Transform PlayerC;

	// Screen Fix 

	public float sf_width;
	public float sf_height;
	public float s_width;
	public float s_height;

	public void Start() {
		s_width = Screen.width;
		s_height = Screen.height;
		// On a 1920×1080 screen both factors are 1.5, so the 180-pixel margin becomes 270.
		sf_width = s_width / 1280;
		sf_height = s_height / 720;
	}

	public void Update () {
		if (PlayerC.GetComponent<Player_Control_v2>().store_av == false) {
			int touchCount = Input.touchCount;
			// A default Touch sits at (0,0), which fails the margin test, so an absent touch is
			// ignored.
			Touch firstTouch = default(Touch);
			if (touchCount >= 1) {
				firstTouch = Input.GetTouch(0);
			}
			Touch secondTouch = default(Touch);
			if (touchCount > 1) {
				secondTouch = Input.GetTouch(1);
			}
			
			if (spawner.GetComponent<spawn_map_v2>().inventory_open == false && spawner.GetComponent<spawn_map_v2>().settings == false) {
				
				// Touch Control
				
				if (firstTouch.position.x <= Screen.width - 180 * sf_width && firstTouch.position.x >= 180 * sf_width && firstTouch.position.y >= 150 * sf_height && firstTouch.position.y <= Screen.height - 100 * sf_height)
				{
					if (firstTouch.phase == TouchPhase.Ended)
						{
							Ray ray = Camera.main.ScreenPointToRay(firstTouch.position);
							RaycastHit hit = new RaycastHit();
						if (Physics.Raycast(ray, out hit)) {
							select_pos = hit.point;
							select_pos.z = -0.6f;
							round_pos();
						}
					}
				}
				if (secondTouch.position.x >= 180 * sf_width && secondTouch.position.x <= Screen.width - 180 * sf_width && secondTouch.position.y >= 150 * sf_height && secondTouch.position.y <= Screen.height - 100 * sf_height)
				{
					if (secondTouch.phase == TouchPhase.Ended)
						{
							Ray ray = Camera.main.ScreenPointToRay(secondTouch.position);
							RaycastHit hit = new RaycastHit();
						if (Physics.Raycast(ray, out hit)) {
							select_pos = hit.point;
							select_pos.z = -0.6f;
							round_pos();
						}
					}
				}
			}
		}
	}

	public void round_pos() {
		// x is rounded to a tenth and then to a whole number, and y to a whole number.
		select_pos.x = Mathf.Round(Mathf.Round(select_pos.x*10)/10);
		select_pos.y = Mathf.Round(select_pos.y);
		Selector.position = select_pos;
		// For example, x 11 and y −3 give (11−1) + 150 = 160.
		brick_num = (int)((select_pos.x - 1) - (50*select_pos.y));
		hand_on();
	}

	// The brick the miner touches on the selected side is mined; block is that side, as Animate reads it.
	public void hand_on() {
		Player_Control_v2 miner = PlayerC.GetComponent<Player_Control_v2>();
		Transform[] sides = {miner.right_object, miner.left_object, miner.down_object, miner.up_object};
		bool[] touching = {miner.touching_right, miner.touching_left, miner.touching_ground, miner.touching_up};
		// Side indices 0–3 become block values 1–4: right, left, down, up. Nothing starts unless
		// the miner's can_mine is true.
		for (int side = 0; side < 4; side++) {
			if (miner.can_mine && touching[side] && sides[side] != null && sides[side].GetComponent<Brick_Control>() != null && sides[side].GetComponent<Brick_Control>().brick_num == brick_num) {
				sides[side].GetComponent<Brick_Control>().being_mined = true;
				miner.mining = true;
				miner.block = side + 1;
			}
		}
	}
}
