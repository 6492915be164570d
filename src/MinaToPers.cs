using UnityEngine;

/// <summary>
/// Mine of level 4: once enabled it moves toward the hero "Pers", 1.5 units a second.
/// </summary>
public class MinaToPers : MonoBehaviour {
	private Transform pers;
	void Start () {
		pers = GameObject.Find ("Pers").transform;
	}
	void Update () {
		//летит к персу
		transform.position = Vector3.MoveTowards (transform.position, pers.position, 1.5f * Time.deltaTime);
	}
}
