/*
 * Moves a platform between its starting height and Total_Length below it. Each frame the vertical
 * velocity is zeroed and then set to ±2 by the down/up flags and by the player's height. Checks
 * that come later override earlier ones. On the second frame it is lowered once to 0.1 below the
 * top.
 */
using UnityEngine;

[System.Serializable]
public class Elevator_Platform : MonoBehaviour
{
	public float Top_Height;
	public float Lower_Height;
	public float Total_Length;

	public bool down = false;
	public bool up = false;

	public bool frame_two;

	public bool frame_done = true;

	public Transform Player;

	public void Start() {
		Top_Height = transform.position.y;
		Lower_Height = Top_Height - Total_Length;
		Player = GameObject.Find("Player").transform;
	}

	public void Update() {
		// frame_two is still false on the first Update, so the one-time repositioning waits a
		// frame. frame_done stops it from repeating.
		if (frame_done == true) {
			if (frame_two == true) {
				frame_done = false;
				Vector3 position = transform.position;
				position.y = Top_Height - 0.1f;
				transform.position = position;
			}
		}
		frame_two = true;
		Vector3 velocity = rigidbody.velocity;
		velocity.y = 0;
		rigidbody.velocity = velocity;
		if (down == true) {
			if (transform.position.y >= Lower_Height) {
				velocity = rigidbody.velocity;
				velocity.y = -2;
				rigidbody.velocity = velocity;
			}
		}
		if (up == true) {
			if (transform.position.y <= Top_Height) {
				velocity = rigidbody.velocity;
				velocity.y = 2;
				rigidbody.velocity = velocity;
			}
		}
		// A player no more than 0.5 above the platform drives it down, and a player at least 1
		// above drives it up. These checks override the flags; for example, up plus a player below
		// still gives −2.
		if (transform.position.y >= Lower_Height) {
			if (Player.transform.position.y - 0.5f <= transform.position.y) {
				velocity = rigidbody.velocity;
				velocity.y = -2;
				rigidbody.velocity = velocity;
			}
		}
		if (transform.position.y <= Top_Height) {
		if (Player.transform.position.y - 1 >= transform.position.y) {
				velocity = rigidbody.velocity;
				velocity.y = 2;
				rigidbody.velocity = velocity;
			}
		}
	}
}
