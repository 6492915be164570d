/*
 * Moves a player body in Unity from touch input, on ground where the walk axis fades slowly. Start
 * hooks press and release on UI objects "A" (jump) and "B" (crouch); FixedUpdate then runs
 * Upravlenie_Android and Povorot each physics step until death. A jump is two-stage: Prigaet only
 * clears najato, and the next grounded check in Upravlenie_Android applies the impulse. Trigger
 * contacts load the next scene, kill the player, enable other scripts or attach the body to a
 * platform, which crouching releases.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class Peremeshenie_led : MonoBehaviour
{
    private Rigidbody controller; // переменная есть твердое тело
    private Animator animat;// переменная аниматора
    public LayerMask noBonus;// переменная что можно ходить а что нет 
    private float otklon;
    /// <summary>
    /// Reset to 0 when the jump impulse fires and set to 3 when "A" is released, so the 0.3 to 0.5
    /// s boost window only opens after a fresh jump.
    /// </summary>
    private float uderjanie_prijka;// времи прижатия(чтоб наджатимку не спамил)
    private bool prignulsya;//  присевший
    private GameObject vzriv;
    private CapsuleCollider collPersa; // каплсульный коллайдер персонажа
    private bool persKplastine; // находится ли на платформе перс
    /// <summary>
    /// Keeps the last platform entered even after the player leaves it, so FixedUpdate can still
    /// reach it.
    /// </summary>
    private Transform plastina;
    private float ojid1; // время ожидания
    private float axisHodbi; // ось X ходьбы 
    /// <summary>
    /// Recomputed from zero every step: 1 for "&gt;", -1 for "&lt;", 0 otherwise.
    /// </summary>
    private int napravlenie;
    /// <summary>
    /// False means a jump was asked for and not yet applied.
    /// </summary>
    private bool najato = true; // нажато
    /// <summary>
    /// Set once in Smert; from then on FixedUpdate skips input and turning.
    /// </summary>
    private bool konec;
    private AudioSource audioSo;
    public AudioClip jumpeZvuk; // аудио прыжка
    public AudioClip deathSound;// аудио взрыва
    private AudioSource persHodit;
    public AudioClip step; // аудио шагов
    private float shag;
    private bool right = true;
    /// <summary>
    /// Target yaw for Povorot; 90 only until the first move sets 0 or 180.
    /// </summary>
    private float rotete = 90f;

    void Start()
    {
        // Start needs scene objects "Main Camera", "A" and "B", plus a child 0 holding the
        // Animator and a child 1 used as the explosion.
        audioSo = GameObject.Find("Main Camera").GetComponent<AudioSource>();// ищет в сцене в  классе аудиосурс
        persHodit = transform.GetComponent<AudioSource>();
        collPersa = GetComponent<CapsuleCollider>();    // получает класс каплсульный коллайдер
        vzriv = transform.GetChild(1).gameObject;       //получает видимый обьект взрыв 
        controller = GetComponent<Rigidbody>();         // получает класс твердое тело
        animat = transform.GetChild(0).GetComponent<Animator>();    // получает класс аниматор 
        EventTrigger events = GameObject.Find("A").transform.GetComponent<EventTrigger>(); // из события классы и ищет из обьекта A
        EventTrigger.Entry onTrigger = new EventTrigger.Entry();
        onTrigger.eventID = EventTriggerType.PointerDown;               // тип события 
        onTrigger.callback.AddListener((data) => { Prigaet(); });// функция
        events.triggers.Add(onTrigger);                         // собирает все функции события в Эвент
        EventTrigger.Entry onTriggerUp = new EventTrigger.Entry();
        onTriggerUp.eventID = EventTriggerType.PointerUp;  // при поднятии пальца
        onTriggerUp.callback.AddListener((data) => { Prigaet1(); });   // функция
        events.triggers.Add(onTriggerUp);
        EventTrigger eventsB = GameObject.Find("B").transform.GetComponent<EventTrigger>();
        EventTrigger.Entry onTriggerB = new EventTrigger.Entry();
        onTriggerB.eventID = EventTriggerType.PointerDown;
        onTriggerB.callback.AddListener((data) => { Priginaetsya(); });
        eventsB.triggers.Add(onTriggerB);
        EventTrigger.Entry onTriggerBUp = new EventTrigger.Entry();
        onTriggerBUp.eventID = EventTriggerType.PointerUp;
        onTriggerBUp.callback.AddListener((data) => { Priginaetsya1(); });
        eventsB.triggers.Add(onTriggerBUp);
    }

    void FixedUpdate()
    {
        if (!persKplastine)
        {

            uderjanie_prijka += Time.deltaTime;

            if (!konec)
            {

                Upravlenie_Android();

                Povorot();
            }
            // Counts time since crouching left a platform; after 1 s that platform's child 1 is
            // switched back on every step.
            ojid1 += Time.deltaTime;
            if (ojid1 > 1f && null != plastina)
            {
                plastina.GetChild(1).gameObject.SetActive(true);
            }
        }
        else
        {
            transform.parent = plastina;
            // While riding, only local x is pulled toward a fixed value at 0.01 units per second;
            // y and z are kept.
            controller.transform.localPosition = Vector3.MoveTowards(controller.transform.localPosition, new Vector3(0.000282f, controller.transform.localPosition.y, controller.transform.localPosition.z), 0.01f * Time.deltaTime);
            animat.SetBool("idet", false);
        }
    }

    /// <summary>
    /// Touch 1 is read before touch 0, so touch 0 wins when both hit an arrow.
    /// </summary>
    void Upravlenie_Android()
    {
        napravlenie = 0;// что Стоит
        if (Input.touchCount > 0)
        {
            if (Input.touchCount > 1) // если нажатие равно больше 1 то..
            {
                RaycastHit hit;   // точные данные позиций
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(1).position);
                // Rays reach only 3 units, so arrow colliders must lie that close to the camera.
                if (Physics.Raycast(ray, out hit, 3f))
                {
                    if (hit.collider.name == ">" || hit.collider.name == "<")
                    {
                        if (hit.collider.name == ">")
                        {
                            napravlenie = 1;
                        }
                        else
                        {
                            napravlenie = -1;
                        }
                    }
                    else if (najato && uderjanie_prijka > 0.3f && uderjanie_prijka < 0.5f)
                    {
                        // Adds 1 to vertical speed on every step of the window; with a 0.02 s step
                        // the 0.2 s window gives up to about +10.
                        controller.velocity = new Vector3(controller.velocity.x, controller.velocity.y + 1f, controller.velocity.z);
                    }
                }
            }
            if (Input.touchCount > 0)
            {
                RaycastHit hitt;// точные данные позиций
                Ray rayy = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);//  пускает луч где нажали позиция касания на нулевой id(1 касание)
                if (Physics.Raycast(rayy, out hitt, 3f))
                {
                    if (hitt.collider.name == ">" || hitt.collider.name == "<")
                    {
                        if (hitt.collider.name == ">")
                        {
                            napravlenie = 1;
                        }
                        else
                        {
                            napravlenie = -1;
                        }
                    }
                    else if (najato && uderjanie_prijka > 0.3f && uderjanie_prijka < 0.5f)
                    {
                        controller.velocity = new Vector3(controller.velocity.x, controller.velocity.y + 1f, controller.velocity.z);// изменение значимости(усиления) прыжка
                    }
                }
            }
        }
        // The axis can stay non-zero for a long time on ice, so a wall at 0.35 clamps the axis
        // too, and the slide stops there.
        if (Mathf.Abs(axisHodbi) > 0.01f && !prignulsya)
        {
            if (Physics.Raycast(transform.position, Vector3.right, 0.35f, noBonus))
            {
                napravlenie = Mathf.Clamp(napravlenie, -1, 0);
                axisHodbi = Mathf.Clamp(axisHodbi, -1f, 0f);
            }
            if (Physics.Raycast(transform.position, -Vector3.right, 0.35f, noBonus))
            {
                napravlenie = Mathf.Clamp(napravlenie, 0, 1);
                axisHodbi = Mathf.Clamp(axisHodbi, 0f, 1f);
            }
            // Moves the position directly at axisHodbi times 7 units per second; an axis of 0.5
            // gives 3.5 units/s, 0.07 per 0.02 s step.
            controller.position = new Vector3(controller.position.x + axisHodbi * Time.deltaTime * 7f, controller.position.y, controller.position.z);
            animat.SetBool("idet", true);
        }
        else
        {
            animat.SetBool("idet", false);
        }
        // With an arrow held the axis climbs at 5 per second: 0 to 1 takes 0.2 s, 1 to -1 takes
        // 0.4 s.
        if (napravlenie != 0)
        {
            najatoPravo(napravlenie);
        }
        shag += Time.deltaTime;

        // Grounded when either of two 0.5-unit downward rays, 0.1 left and right of centre, hits a
        // noBonus layer.
        if (Physics.Raycast(new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z), -Vector3.up, 0.5f, noBonus)
                || Physics.Raycast(new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z), -Vector3.up, 0.5f, noBonus))
        {
            // Plays a step sound at most once per 0.15 s while walking upright on ground.
            if (napravlenie != 0 && !prignulsya && shag > 0.15f)
            {
                shag = 0f;
                persHodit.PlayOneShot(step);
            }
            if (!najato)
            {
                uderjanie_prijka = 0f;
                // Zeroing speed first makes each jump the same 13 impulse whatever the fall speed
                // was.
                controller.velocity = Vector3.zero;

                controller.AddForce(Vector3.up * 13f, ForceMode.Impulse);

                najato = true;
            }
                animat.SetBool("polet", false);
                // On ground the axis fades at 2 per second, so from 1 it slides for 0.5 s; in the
                // air below it fades at 25 per second, about 0.04 s.
                if (napravlenie == 0) axisHodbi = Mathf.MoveTowards(axisHodbi, 0f, 2f * Time.deltaTime);
        }
        else
        {
            if (napravlenie == 0) axisHodbi = Mathf.MoveTowards(axisHodbi, 0f, 25f * Time.deltaTime);
            animat.SetBool("polet", true);
        }
    }

    /// <summary>
    /// Steps axisHodbi toward napravlenie by at most 5 per second.
    /// </summary>
    void najatoPravo(int pravo1_levoMinus1_stoit_nol)
    {
            axisHodbi = Mathf.MoveTowards(axisHodbi, napravlenie, 5f * Time.deltaTime);
    }

    /// <summary>
    /// Beyond 0.1 either way picks yaw 0 or 180; inside that band the last target stays.
    /// </summary>
    void Povorot()
    {
        if (Input.GetAxis("Horizontal") > 0.1f || axisHodbi > 0.1f)
        {
            rotete = 0f;
            right = true;
        }
        else if (Input.GetAxis("Horizontal") < -0.1f || axisHodbi < -0.1f)
        {
            rotete = 180f;
            right = false;
        }
        // Eases yaw toward the target by 5 times the step time each step, so the turn slows as it
        // closes in.
        transform.eulerAngles = new Vector3(0f, Mathf.Lerp(transform.eulerAngles.y, rotete, 5f * Time.deltaTime), 0f);
    }

    /// <summary>
    /// A jump is queued only off a platform, though the jump sound plays in both cases.
    /// </summary>
    void Prigaet()
    {
        if (!persKplastine)
        {
            najato = false;
        }
        audioSo.PlayOneShot(jumpeZvuk);
    }
    void Prigaet1()
    {
        if (!persKplastine)
        {
            // A value of 3 is past the 0.5 upper bound, so releasing "A" ends any boost.
            uderjanie_prijka = 3f;
        }
        animat.SetBool("polet", false); 
    }

    void Smert()
    {
        // The konec guard makes repeated enemy contacts count as a single death in
        // LifeCounter.minusHP.
        if (!konec)
        {
            audioSo.PlayOneShot(deathSound);
            konec = true;
            vzriv.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<CapsuleCollider>().enabled = false;
            if (null != GetComponent<BoxCollider>())
                GetComponent<BoxCollider>().enabled = false;
            LifeCounter.minusHP++;
        }
    }

    void Priginaetsya()
    {
        animat.SetBool("prignutsya", true);
        prignulsya = true;
        // Crouching shrinks the capsule to height 2, restored to 4.2 by Priginaetsya1.
        collPersa.height = 2f;
        collPersa.center = new Vector3(0f, -0.3f, 0f);
        // Leaving a platform detaches the body, stops the platform script, restarts ojid1 and
        // turns the platform's box collider back on 1 s later.
        if (persKplastine)
        {
            ojid1 = 0f;
            transform.parent = null;
            persKplastine = false;
            plastina.GetChild(1).gameObject.SetActive(false);
            plastina.GetComponent<plastina5lvl>().enabled = false;
            Invoke("CollPlastiniInvoke", 1f);
        }
    }

    void Priginaetsya1()
    {
        animat.SetBool("prignutsya", false);
        prignulsya = false;
        collPersa.height = 4.2f;
        collPersa.center = new Vector3(0f, 0.24f, 0f);
    }

    void CollPlastiniInvoke()
    {
        plastina.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// The checks are not exclusive, so one collider can match several of them.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "finish")
        {
            // Loads the next scene by build index and disables this script so FixedUpdate stops.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            this.enabled = false;
        }
        if (other.tag == "vrag")
        {
            Smert();
        }
        
        if (other.tag == "activacia")
        {
            other.transform.GetComponent<activPro>().enabled = true;
        }
        if (other.tag == "3lvl")
        {
            other.transform.GetComponent<animScr3_1>().napravo = true;
            other.transform.GetComponent<animScr3_1>().enabled = true;
        }
        if (other.name == "plastina")
        {
            persKplastine = true;
            plastina = other.transform;
            other.GetComponent<plastina5lvl>().enabled = true;
            // The platform's box collider stays off while riding, until CollPlastiniInvoke runs
            // after a crouch.
            plastina.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        
        if (other.tag == "3lvl")
        {
            // Leaving only clears napravo; the script enabled on entry stays on.
            other.transform.GetComponent<animScr3_1>().napravo = false;
        }
    }
}
