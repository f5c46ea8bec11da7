/*
 * Destroys its own object on the first Update.
 */
using UnityEngine;

[System.Serializable]
public class Empty : MonoBehaviour
{
	public void Start () {
	}

	public void Update () {
		Destroy(gameObject);
	}
}
