using UnityEngine;

/// <summary>
/// Mine and saw of level 3: while napravo is true it moves right, 2 units a second, otherwise back
/// to the x where it started.
/// </summary>
public class animScr3_1 : MonoBehaviour {
	public bool napravo;
	private float nachaloX;//откуда начали

	void Start () {
		nachaloX = transform.position.x;
	}
	void Update () {
		if (napravo) {
			transform.position = new Vector3 (transform.position.x + 2 * Time.deltaTime, transform.position.y, transform.position.z);
		} else {
			//назад на место
			transform.position = new Vector3 (Mathf.MoveTowards (transform.position.x, nachaloX, 2 * Time.deltaTime), transform.position.y, transform.position.z);
		}
	}
}
