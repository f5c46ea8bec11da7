/*
 * Counts time from spawn. At 3 s it flags the laid dynamite and creates one explosion, and at 3.4
 * s it clears the flag and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class Dynamyte_Control : MonoBehaviour
{
	public float timer;
	public Transform PlayerC;
	public Transform Expolsion;

	public bool explode = true;

	public void Start() {
		PlayerC = GameObject.Find("Player_Control").transform;
	}

	public void Update () {
		timer += Time.deltaTime;
		// The explode flag limits the explosion to a single one while timer stays above 3.
		if (timer >= 3) {
			PlayerC.GetComponent<Player_Control_v2>().dynamyte_laid = true;
			if (explode == true) {
				Instantiate(Expolsion, transform.position, Quaternion.identity);
				explode = false;
			}
		}
		
		if (timer >= 3.4f) {
			PlayerC.GetComponent<Player_Control_v2>().dynamyte_laid = false;
			Destroy(gameObject);
		}
	}
}
