/*
 * Turns on the assigned Animator when PodVodoi enables this component on contact.
 */
using UnityEngine;

public class activPro : MonoBehaviour {
	public Animator anim;
	void Start () {
		anim.enabled = true;
	}
}
