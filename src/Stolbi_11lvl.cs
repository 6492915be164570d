/*
 * When udar becomes true, the next Update clears it, fires the camera Animator's 'udar' trigger
 * and plays udarClip on the 'Pers' AudioSource.
 */
using UnityEngine;

public class Stolbi_11lvl : MonoBehaviour {
	private AudioSource persAud;
	public AudioClip udarClip;
	public bool udar = false;
	public Animator animatCam;
	void Start()
	{
		persAud = GameObject.Find ("Pers").GetComponent<AudioSource> ();
	}
	void Update()
	{
		if (null != persAud && udar == true) {
			udar = false;
			animatCam.SetTrigger("udar");
			persAud.PlayOneShot (udarClip);
		}
	}
}
