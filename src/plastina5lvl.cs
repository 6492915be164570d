using UnityEngine;

/// <summary>
/// Platform of level 5: while enabled it moves right, 1 unit a second, carrying the hero parented to it.
/// </summary>
public class plastina5lvl : MonoBehaviour {
	void Update () {
		//едет вправо
		transform.position = new Vector3 (transform.position.x + 1 * Time.deltaTime, transform.position.y, transform.position.z);
	}
}
