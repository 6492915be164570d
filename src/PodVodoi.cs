/*
 * Moves an underwater character by touch. Each physics step, Upravlenie_Android raycasts up to two
 * touches against button colliders named '>', '<', 'A' and 'B', sets the Rigidbody's vertical
 * position directly and eases axisHodbi for horizontal motion. Povorot turns the model toward the
 * movement side. The air gauge skala follows the character and shrinks while vozduh counts
 * seconds. After 15 seconds, or on a 'vrag' trigger, Smert plays an explosion, freezes the body
 * and increments LifeCounter.minusHP; other triggers load the next scene, enable level props or
 * refill air.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PodVodoi : MonoBehaviour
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
	private int napravlenie;
	private int verhNiz;

	private bool konec;

	private AudioSource audioSo;
	public AudioClip explosionClip;

	private AudioSource persHodit;
	public AudioClip step;
	private float shag;

	void Start()
	{
		persHodit = transform.GetComponent<AudioSource> ();
		audioSo = GameObject.Find ("Main Camera").GetComponent<AudioSource> ();
		collPersa = GetComponent<CapsuleCollider> ();
		// Child 1 must be the explosion object and child 0 the model with the Animator, which
		// Smert hides, so the hierarchy order matters.
		vzriv = transform.GetChild(1).gameObject;
		controller = GetComponent<Rigidbody> ();
		animat = transform.GetChild (0).GetComponent<Animator> ();
	}
	bool right = true;
	float rotete = 90;

	void FixedUpdate()
	{
		if (konec==false) {
			Upravlenie_Android();
			Povorot ();
			skala.position = new Vector3 (transform.position.x, transform.position.y + 0.3f, skala.position.z);

			vozduh += Time.deltaTime;
			// At 0.033 per second a full gauge (1) empties in about 30 s, but death comes at 15 s;
			// a refill to 0.5 empties in about 15 s, matching the timer.
			skala.localScale = new Vector3 (Mathf.Clamp(skala.localScale.x - 0.033f * Time.deltaTime,0,1), skala.localScale.y, skala.localScale.z);
			if (vozduh > 15) {
				Smert ();
			}
		}
	}



	void Upravlenie_Android()
	{
		napravlenie = 0;
		verhNiz = 0;
		if (Input.touchCount > 0)
		{
			// The second touch is handled first, so a button hit by the first touch overwrites
			// what the second one set.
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
						// The 0.3-unit ray against noBonus blocks rising into an obstacle;
						// velocity is zeroed so physics adds no drift to the direct position
						// change.
						if (!Physics.Raycast(transform.position, Vector3.up, 0.3f, noBonus)) verhNiz = 1;
						controller.velocity = Vector3.zero;
					}
					else if (hit3.collider.name == "B")
					{
						if (!Physics.Raycast(transform.position, -Vector3.up, 0.3f, noBonus)) verhNiz = -1;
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
					if (!Physics.Raycast(transform.position, Vector3.up, 0.3f, noBonus)) verhNiz = 1;
					controller.velocity = Vector3.zero;
				}
				else if (hit2.collider.name == "B")
				{
					if (!Physics.Raycast(transform.position, -Vector3.up, 0.3f, noBonus)) verhNiz = -1;
					controller.velocity = Vector3.zero;
				}
			}

			// Holding A or B moves 3 units per second vertically; with no touch at all this step
			// is skipped.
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
			// A wall within 0.35 on the right removes a rightward request, and one on the left
			// removes a leftward one, so axisHodbi eases back to 0; this frame still moves by the
			// current axisHodbi.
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
		if (napravlenie == 0) axisHodbi = Mathf.MoveTowards(axisHodbi, 0, 3 * Time.deltaTime);
		else najatoPravo (napravlenie);
	}



	/// <summary>
	/// Eases axisHodbi toward the field napravlenie at 5 per second, so from rest the full value 1
	/// (4 units per second) is reached after 0.2 s; on release it decays at 3 per second.
	/// </summary>
	void najatoPravo(int pravo1_levoMinus1_stoit_nol)
	{
		axisHodbi = Mathf.MoveTowards (axisHodbi, napravlenie, 5 * Time.deltaTime);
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
		// A kinematic body with its collider off gets no more physics or trigger contacts, and
		// konec stops the air timer.
		GetComponent<Rigidbody> ().isKinematic = true;
		GetComponent<CapsuleCollider> ().enabled = false;
		LifeCounter.minusHP++;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "finish")
		{
			// Loads the next build index; disabling the component stops FixedUpdate until the load
			// completes.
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
			// napravo is set true on enter and false in OnTriggerExit, while the component stays
			// enabled.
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
	}
	private void OnTriggerStay(Collider other)
	{
		//полный баллон воздуха
		if (other.name == "vozduh")
		{
			// Runs every physics step inside the air trigger, holding the timer at zero and the
			// gauge at half width.
			vozduh = 0;
			skala.localScale = new Vector3 (0.5f, skala.localScale.y, skala.localScale.z);
		}
	}
	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "3lvl")
		{
			other.transform.GetComponent<animScr3_1> ().napravo = false;
		}
	}

	}
