/*
 * Moves an underwater character by touch in two phases. On foot, touch buttons move the Rigidbody,
 * an air gauge drains and death comes after 15 s. The 'submarina' trigger parents the sub to the
 * character, raises vertical speed 1.5 times and switches FixedUpdate to submarine mode. That mode
 * fires a torpedo every periodStrelbi seconds, spins the propeller, tilts the hull with vertical
 * input and, after a 'camVniz' trigger, drives the camera down. The 'submarina_stop' trigger
 * detaches the sub, throws the character forward under gravity and hands control to Peremeshenie.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PodVodoi2 : MonoBehaviour
{
	//перемещение кнопками
	private Rigidbody controller;
	private Animator animat;
	//остальное
	public LayerMask noBonus;
	private float otklon;

	private GameObject vzriv;
	private CapsuleCollider collPersa;
	private bool persKplastine;
	private Transform plastina;
	private float ojid1;

	//свойства объекта
	public Transform skala;
	private float vozduh;//счетчик время под водой

	private float axisHodbi;
	private float napravlenie;
	private float verhNiz;

	private bool konec;

	private AudioSource audioSo;
	public AudioClip explosionClip;

	private AudioSource persHodit;
	public AudioClip step;
	public AudioClip prijok;
	private float shag;


	public Transform torpedka;
	public Transform submarina;
	public Transform submarina_krutilka;
	private bool vSubmarine;
	private float sub_vverhNiz;
	private float pli;
	public float periodStrelbi = 2.2f;
	/// <summary>
	/// Multiplies the A/B input: 1 on foot and 1.5 after boarding, so vertical speed goes from 3 to
	/// 4.5 units per second.
	/// </summary>
	private float uscorenie = 1;
	private Transform camPos;
	/// <summary>
	/// When true, boarding sets the Animator bool 'idet'.
	/// </summary>
	public bool idetBool = true;
	private bool camVniz;

	void Start()
	{
camPos = GameObject.Find ("Main Camera").transform;
		persHodit = transform.GetComponent<AudioSource> ();
		audioSo = GameObject.Find ("Main Camera").GetComponent<AudioSource> ();
		collPersa = GetComponent<CapsuleCollider> ();
		vzriv = transform.GetChild(1).gameObject;
		controller = GetComponent<Rigidbody> ();
		animat = transform.GetChild (0).GetComponent<Animator> ();
	}
	bool right = true;
	float rotete = 90;

	void FixedUpdate()
	{
		if (konec==false) {
			if (vSubmarine == false) {
				Upravlenie_Android ();
				Povorot ();
				skala.position = new Vector3 (transform.position.x, transform.position.y + 0.3f, skala.position.z);

				vozduh += Time.deltaTime;
				skala.localScale = new Vector3 (Mathf.Clamp (skala.localScale.x - 0.033f * Time.deltaTime, 0, 1), skala.localScale.y, skala.localScale.z);
				if (vozduh > 15) {
					Smert ();
				}
			} 
			else 
			{
				// With the default 2.2, the first torpedo leaves 2.2 s after boarding, spawned 0.3
				// below the character with identity rotation.
				pli += Time.deltaTime;
				if (pli > periodStrelbi) {
					pli = 0;
					//выстрел торпедой
					Instantiate (torpedka, new Vector3 (transform.position.x, transform.position.y - 0.3f, transform.position.z), Quaternion.identity);
				}
				Upravlenie_Android ();
				Povorot ();
				submarina_krutilka.Rotate (250 * Time.deltaTime, 0, 0);
				// The gauge is parked at (100,100,100) and vozduh no longer advances, so the
				// character cannot drown in the sub.
				skala.position = new Vector3(100,100,100);
				// sub_vverhNiz eases toward -15 × verhNiz; holding A with uscorenie 1.5 tilts the
				// hull to -22.5 degrees, and releasing returns it toward 0.
				submarina.localEulerAngles = new Vector3 (0,-180,sub_vverhNiz);
				// Slides the now-child sub to local (0,-1.26,0) at 20 units per second, seating it
				// under the character.
				submarina.localPosition = Vector3.MoveTowards(submarina.localPosition, new Vector3(0,-1.26f,0),20 * Time.deltaTime);
			if (camVniz) {
					// The camera drops fast (33/s) toward y -8 until it is below -6, then slowly
					// (2/s) toward -79.7.
					if (camPos.position.y > -6) {
				camPos.position = Vector3.MoveTowards (camPos.position, new Vector3 (camPos.position.x, -8, camPos.position.z), 33 * Time.deltaTime);
					} else {camPos.position = Vector3.MoveTowards (camPos.position, new Vector3 (camPos.position.x, -79.7f, camPos.position.z), 2 * Time.deltaTime);
					}
				}
			}
		}
	}



	void Upravlenie_Android()
	{
		napravlenie = 0;
		verhNiz = 0;
		if (Input.touchCount > 0)
		{
			if (Input.touchCount > 1)
			{
				RaycastHit hit3;
				Ray ray3 = Camera.main.ScreenPointToRay(Input.GetTouch(1).position);
				if (Physics.Raycast(ray3, out hit3, 3f))
				{
					if (hit3.collider.name == ">" || hit3.collider.name == "<")
					{
						if (hit3.collider.name == ">") napravlenie = 1;
						else napravlenie = -1;

						controller.velocity = Vector3.zero;
					}
					else if (hit3.collider.name == "A")
					{
						if (!Physics.Raycast(transform.position, Vector3.up, 0.3f, noBonus)) verhNiz = 1 * uscorenie;
						controller.velocity = Vector3.zero;
					}
					else if (hit3.collider.name == "B")
					{
						if (!Physics.Raycast(transform.position, -Vector3.up, 0.3f, noBonus)) verhNiz = -1 * uscorenie;
						controller.velocity = Vector3.zero;
					}
				}
			}


			Ray ray2 = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hit2;
			if (Physics.Raycast(ray2, out hit2, 3f))
			{
				if (hit2.collider.name == ">" || hit2.collider.name == "<")
				{
					if (hit2.collider.name == ">") napravlenie = 1;
					else napravlenie = -1;

					controller.velocity = Vector3.zero;
				}
				else if (hit2.collider.name == "A")
				{
					if (!Physics.Raycast(transform.position, Vector3.up, 0.3f, noBonus)) verhNiz = 1 * uscorenie;
					controller.velocity = Vector3.zero;
				}
				else if (hit2.collider.name == "B")
				{
					if (!Physics.Raycast(transform.position, -Vector3.up, 0.3f, noBonus)) verhNiz = -1 * uscorenie;
					controller.velocity = Vector3.zero;
				}
			}

			controller.position = new Vector3 (controller.position.x, controller.position.y + verhNiz * Time.deltaTime * 3f, controller.position.z);
		}



		shag += Time.deltaTime;
		//движение
		if (Mathf.Abs(axisHodbi) > 0.01f)
		{
			if (shag > 0.25f)
			{
				shag = 0;
				persHodit.PlayOneShot (step);
			}
			if (Physics.Raycast(transform.position, Vector3.right, 0.35f, noBonus))
			{
				napravlenie = Mathf.Clamp (napravlenie, -1, 0);
			}
			if (Physics.Raycast(transform.position, -Vector3.right, 0.35f, noBonus))
			{
				napravlenie = Mathf.Clamp (napravlenie, 0, 1);
			}
			controller.position = new Vector3 (controller.position.x + axisHodbi * (Time.deltaTime * 4), controller.position.y, controller.position.z);
		}
		else if (verhNiz != 0 && shag > 0.25f)
		{
			shag = 0;
			persHodit.PlayOneShot (step);
		}
		//окончание движения
		if (napravlenie == 0) axisHodbi = Mathf.MoveTowards(axisHodbi, 0, 5 * Time.deltaTime);
		else najatoPravo (napravlenie);
		//поворот подлодки
		sub_vverhNiz = Mathf.Lerp(sub_vverhNiz,-verhNiz*15,15*Time.deltaTime);
	}



	void najatoPravo(float pravo1_levoMinus1_stoit_nol)
	{
		// Eases at 8 per second, so full speed is reached in 0.125 s; on release it decays at 5
		// per second.
		axisHodbi = Mathf.MoveTowards (axisHodbi, napravlenie, 8 * Time.deltaTime);
	}




	void Povorot()
	{
		//поворот
		if (Input.GetAxis ("Horizontal") + axisHodbi > 0.1f) {
			rotete = 0;
			right = true;
		} 
		else if (Input.GetAxis ("Horizontal") + axisHodbi < -0.1f) {
			rotete = 180;
			right = false;
		}
		transform.eulerAngles = new Vector3 (0, Mathf.Lerp (transform.eulerAngles.y, rotete, 5 * Time.deltaTime), 0);
	}

	void Smert()
	{
		audioSo.PlayOneShot (explosionClip);
		konec = true;
		vzriv.SetActive (true);
		transform.GetChild (0).gameObject.SetActive (false);
		GetComponent<Rigidbody> ().isKinematic = true;
		GetComponent<CapsuleCollider> ().enabled = false;
		LifeCounter.minusHP++;
		if (vSubmarine == true) {
			// When boarded, the sub is destroyed along with the hidden model.
			Destroy (submarina.gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.name == "4lvl") {
			//если обычный баллончик воды
			if (other.transform.childCount > 1) {
				other.transform.GetChild (0).GetComponent<MinaToPers> ().enabled = true;
				other.transform.GetChild (1).GetComponent<Animator> ().enabled = true;
			}
		} else if (other.name == "4lvl1") {
			//если баллончик + мина
			if (other.transform.childCount > 0) {
				other.transform.GetChild ( 0).GetComponent<MinaToPers> ().enabled = true;
			}
		} else if (other.name == "submarina") {
			uscorenie = 1.5f;
			// Parenting makes the sub follow the character; FixedUpdate then slides it into place.
			other.transform.parent = transform;
			vSubmarine = true;
			if (idetBool == true) {
				animat.SetBool ("idet", true);
			}
		} else if (other.name == "submarina_stop") {
			//звук падения
			audioSo.PlayOneShot (prijok);
			// With its collider off and its parent cleared, the sub stays behind. Gravity plus an
			// impulse of 23 along (0.34,1,0), about 7.8 forward and 23 up, throws the character,
			// and Peremeshenie takes over as this component disables itself.
			submarina.GetComponent<BoxCollider> ().enabled = false;
			submarina.parent = null;
			controller.useGravity = true;
			//кидание вперед
			controller.AddForce (new Vector3 (0.34f, 1, 0) * 23, ForceMode.Impulse);
			transform.GetComponent<Peremeshenie> ().enabled = true;
			enabled = false;
		}

	
		// These tag checks run after the name chain, so one trigger can match both a name above
		// and a tag here.
		if (other.tag == "finish")
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
			enabled = false;
		}
		if (other.tag == "vrag")
		{
			Smert ();
		}
		//активация мины + коробка с боксом
		if (other.tag == "activacia")
		{
			other.transform.GetComponent<activPro> ().enabled = true;
		}
		//мина + пила
		if (other.tag == "3lvl")
		{
			other.transform.GetComponent<animScr3_1> ().napravo = true;
			other.transform.GetComponent<animScr3_1> ().enabled = true;
		}
		//пластина
		if (other.name == "plastina")
		{
			persKplastine = true;
			plastina = other.transform;
			other.GetComponent<plastina5lvl> ().enabled = true;
		}
		if (other.name == "camVniz") {
			// Once set, camVniz stays true; the camera moves only in the submarine branch.
			camVniz = true;
		}
	}
	private void OnTriggerStay(Collider other)
	{
		//полный баллон воздуха
		if (other.name == "vozduh")
		{
			// A refill only matters on foot, because in the sub the timer does not advance.
			vozduh = 0;
			skala.localScale = new Vector3 (0.5f, skala.localScale.y, skala.localScale.z);
		}
	}
	private void OnTriggerExit(Collider other)
	{
	}

	}
