/*
 * Drives a digging object down at 8 units per second while drop is set and neither the main menu
 * nor map loading is active. It removes every object it hits, marking that brick's cell empty. It
 * destroys itself after descending drop_height.
 */
using UnityEngine;

[System.Serializable]
public class Elevator_Miner : MonoBehaviour
{
	public bool drop;
	public float drop_height;
	public float origanal_height;

	public Transform spawner;

	public void OnCollisionEnter(Collision theCollision) {
		// A negative brick_num leaves the map untouched, but the object is still destroyed.
		if (theCollision.transform.GetComponent<Brick_Control>().brick_num >= 0) {
			spawner.GetComponent<spawn_map_v2>().map[theCollision.transform.GetComponent<Brick_Control>().brick_num] = 5;
		}
		Destroy(theCollision.gameObject);
	}

	public void Start() {
		spawner = GameObject.Find("Spawner").transform;
		origanal_height = transform.position.y;
	}

	public void Update () {
		// For example, starting at y 0 with drop_height 5, it stops and is destroyed once y ≤ −5.
		if (transform.position.y - origanal_height <= -1 * drop_height) {
			drop = false;
			Vector3 velocity = rigidbody.velocity;
			velocity.y = 0;
			rigidbody.velocity = velocity;
			Destroy(gameObject);
		}
		
		if (drop == true) {
			if (spawner.GetComponent<spawn_map_v2>().main_menu == false) {
				if (spawner.GetComponent<spawn_map_v2>().loading_map == false) {
					Vector3 velocity = rigidbody.velocity;
					velocity.y = -8;
					rigidbody.velocity = velocity;
				}
			}
		}
	}
}
