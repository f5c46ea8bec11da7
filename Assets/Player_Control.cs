/*
 * Moves a rigidbody player from the Right, Left and Jump buttons. Collision contacts are classed
 * by offset in hundredths: a horizontal offset of ±22 or ±23 marks a wall and nudges the player
 * away at 0.1. A contact half a unit below the rounded height marks ground and records
 * current_level. Update turns these flags into allowed horizontal motion and jumps.
 */
using UnityEngine;

[System.Serializable]
public class Player_Control : MonoBehaviour
{
	public int moveSpeed = 5;
	public bool touching_ground;
	public int current_level;
	public bool touch_right;
	public bool touch_left;
	public float temp_height;

	public void Start () {
	}

	public void OnCollisionEnter( Collision theCollision) {
	foreach (ContactPoint contact in theCollision.contacts) {
			// For example, a contact at x 5.23 with the player at 5.00 gives 23, a right wall.
			if (Mathf.Round(contact.point.x*100 - transform.position.x*100) == 23) {
				touch_right = true;
				Vector3 velocity = rigidbody.velocity;
				velocity.x = -0.1f;
				rigidbody.velocity = velocity; 
			}
			if (Mathf.Round(contact.point.x*100 - transform.position.x*100) == -23) {
				touch_left = true;
				Vector3 velocity = rigidbody.velocity;
				velocity.x = 0.1f;
				rigidbody.velocity = velocity;
			}
			if (Mathf.Round(contact.point.x*100 - transform.position.x*100) == 22) {
				touch_right = true;
				Vector3 velocity = rigidbody.velocity;
				velocity.x = -0.1f;
				rigidbody.velocity = velocity; 
			}
			if (Mathf.Round(contact.point.x*100 - transform.position.x*100) == -22) {
				touch_left = true;
				Vector3 velocity = rigidbody.velocity;
				velocity.x = 0.1f;
				rigidbody.velocity = velocity;
			}
			// For example, a player at y 3.0 with a contact at 2.5 gives 300 on both sides, so it
			// counts as ground at level 3.
			if (Mathf.Round((contact.point.y + 0.5f)*100) == Mathf.Round(transform.position.y)*100) {
				current_level = (int)Mathf.Round(transform.position.y);
				touching_ground = true;
				touch_right = false;
				touch_left = false;
			}
		}
	}

	public void Update () {
		// Ground is lost only after dropping 0.2 below the level while moving down at more than
		// 0.1.
		if (transform.position.y <= current_level - 0.2f) {
			if (rigidbody.velocity.y <= -0.1f) {
				touching_ground = false;
			}
		}
		if (touch_right == false) {
			if (Input.GetButton("Right")) {
				touch_left = false;
				Vector3 velocity = rigidbody.velocity;
				velocity.x = 3;
				rigidbody.velocity = velocity;
			}
			// Releasing a direction button zeroes horizontal speed.
			if (Input.GetButtonUp("Right")) {
				Vector3 velocity = rigidbody.velocity;
				velocity.x = 0;
				rigidbody.velocity = velocity;
			}
		}
		if (touch_left == false) {
			if (Input.GetButton("Left"))
			{
				touch_right = false;
				Vector3 velocity = rigidbody.velocity;
				velocity.x = -3;
				rigidbody.velocity = velocity;
			}
			if (Input.GetButtonUp("Left")) {
				Vector3 velocity = rigidbody.velocity;
				velocity.x = 0;
				rigidbody.velocity = velocity;
			}
		}
		if (touching_ground == false) {
			if (rigidbody.velocity.y >= -0.1f && rigidbody.velocity.y <= 0.1f) {
				Debug.Log("Stuck");
			}
			// Rising a full unit above the jump start clears both wall flags.
			if (transform.position.y >= temp_height + 1) {
				touch_right = false;
				touch_left = false;
			}
		}
		if (touching_ground == true) {
			// The jump fires when the button is released, not when it is pressed, and stores the
			// start height in temp_height.
			if (Input.GetButtonUp("Jump"))
			{
				temp_height = transform.position.y;
				touching_ground = false;
				Vector3 velocity = rigidbody.velocity;
				velocity.y = 5.3f;
				rigidbody.velocity = velocity;
			}
		}
	}
}
