using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the hero from the on-screen buttons: a left/right pair found by raycasting from touches,
/// a jump button "A" and a crouch button "B". It also handles riding a platform, dying on enemy
/// contact and reaching the finish.
/// </summary>
public class Peremeshenie : MonoBehaviour
{
    private Rigidbody controller; // переменная есть твердое тело
    private Animator animat;// переменная аниматора
    public LayerMask noBonus;// переменная что можно ходить а что нет 
    private float otklon;
    private float uderjanie_prijka;// времи прижатия(чтоб наджатимку не спамил)
    private bool prignulsya;//  присевший
    private GameObject vzriv; // взрыв смертельный
    private CapsuleCollider collPersa;//  каплсульный коллайдер персонажа
    private bool persKplastine;// находится ли на платформе перс
    private Transform plastina;
    private float ojid1;// время ожидания
    private float axisHodbi; // ось X ходьбы 
    private int napravlenie;
    private bool najato = true;// нажато 
    private bool konec;
    private AudioSource audioSo;
    public AudioClip jumpeZvuk; // аудио прыжка
    public AudioClip deathSound;// аудио взрыва
    private AudioSource persHodit;
    public AudioClip step; // аудио шагов
    private float shag; // шаг
    private bool right = true;
    private float rotete = 90f;

    void Start()
    {
        // The jump and death sounds play through the camera's AudioSource, while footsteps use the
        // hero's own source.
        audioSo = GameObject.Find("Main Camera").GetComponent<AudioSource>();// ищет в сцене класс аудиосурс
        persHodit = transform.GetComponent<AudioSource>(); //  в персонаже ищет класс аудио
        collPersa = GetComponent<CapsuleCollider>();    // получает класс каплсульный коллайдер
        // Child 1 must be the explosion object and child 0 the animated model; the code looks them
        // up by child index, so changing the hierarchy order breaks both.
        vzriv = transform.GetChild(1).gameObject;       //получает видимый обьект взрыв 
        controller = GetComponent<Rigidbody>();         // получает класс твердое тело
        animat = transform.GetChild(0).GetComponent<Animator>();    // получает класс аниматор 
        // Listeners are added in code, so "A" and "B" each need an EventTrigger component in the
        // scene. Pressing "A" arms a jump and releasing it ends the hold boost.
        EventTrigger events = GameObject.Find("A").transform.GetComponent<EventTrigger>(); // из события классы и ищет из обьекта A
        EventTrigger.Entry onTrigger = new EventTrigger.Entry();
        onTrigger.eventID = EventTriggerType.PointerDown;               // тип события 
        onTrigger.callback.AddListener((data) =>{Prigaet();}); // функция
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

    /// <summary>
    /// Input is read here and not in Update, so Time.deltaTime returns the fixed timestep and the
    /// timers below advance per physics step.
    /// </summary>
    void FixedUpdate()
    {
        if (!persKplastine)
        {
            
            // Counts how long the current jump has lasted; the hold boost is allowed only between
            // 0.3 and 0.5 of it.
            uderjanie_prijka += Time.deltaTime;

            if (!konec)
            {
                
                Upravlenie_Android();
               
                Povorot();
            }
            // About one second after leaving a platform, the platform's child 1 is switched back
            // on. The null check covers levels where no platform was ever touched.
            ojid1 += Time.deltaTime;
            if (ojid1 > 1f && null != plastina)
            {
                plastina.GetChild(1).gameObject.SetActive(true);
            }
        }
        else
        {
            // While riding, the hero is parented to the platform and pulled slowly toward its
            // local x centre, at 0.01 units per second. Normal control is skipped until crouch
            // releases him.
            transform.parent = plastina; // изменяет transform.parent на обьект plastina
            controller.transform.localPosition = Vector3.MoveTowards(controller.transform.localPosition, new Vector3(0.000282f, controller.transform.localPosition.y, controller.transform.localPosition.z), 0.01f * Time.deltaTime);// с учетом времени позицию изменяем до координат указанных
            animat.SetBool("idet", false);
        }
    }

    /// <summary>
    /// Reads up to two touches, sets napravlenie to -1, 0 or 1, moves the body, and fires the
    /// jump that "A" asked for when grounded.
    /// </summary>
    void Upravlenie_Android()
    {
        napravlenie = 0;// что Стоит
        if (Input.touchCount > 0)
        {
            // The second touch is read first and the first touch last. If both fingers are on
            // arrows, the first touch decides the direction.
            if (Input.touchCount > 1) // если нажатие равно больше 1 то..
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(1).position);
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
                        controller.velocity = new Vector3(controller.velocity.x, controller.velocity.y + 1f, controller.velocity.z);
                    }
                }
            }
            if (Input.touchCount > 0)
            {
                RaycastHit hitt; // точные данные позиций
                Ray rayy = Camera.main.ScreenPointToRay(Input.GetTouch(0).position); //  пускает луч где нажали позиция касания на нулевой id(1 касание)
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
                        controller.velocity = new Vector3(controller.velocity.x, controller.velocity.y + 1f, controller.velocity.z); // изменение значимости(усиления) прыжка
                    }
                }
            }
        }
        if (Mathf.Abs(axisHodbi) > 0.01f && !prignulsya)
        {
            // A wall within 0.35 on the noBonus layers stops further input toward it. The clamp
            // affects napravlenie, so axisHodbi eases toward zero instead of stopping at once.
            if (Physics.Raycast(transform.position, Vector3.right, 0.35f, noBonus))
            {
                napravlenie = Mathf.Clamp(napravlenie, -1, 0);
            }
            if (Physics.Raycast(transform.position, -Vector3.right, 0.35f, noBonus))
            {
                napravlenie = Mathf.Clamp(napravlenie, 0, 1);
            }
            // Position is set directly instead of through velocity. At full axis 1 and a 0.02
            // step, that is 0.14 units per step.
            controller.position = new Vector3(controller.position.x + axisHodbi * Time.deltaTime * 7f, controller.position.y, controller.position.z);
            animat.SetBool("idet", true); // включаем анимацию
        }
        else
        {
            animat.SetBool("idet", false); // анимацию false
        }
        // Without a direction the axis falls off at 25 per second, so it stops almost at once.
        // With a direction it rises at only 5 per second.
        if (napravlenie == 0) //если оно равно 0то
        {            
            axisHodbi = Mathf.MoveTowards(axisHodbi, 0f, 25f * Time.deltaTime); // если napravlenie равна 0 плавно изменять по оси x
        }
        else
        {
            najatoPravo(napravlenie); // если не равно 0 то включить метод нажатого направо
        }
        shag += Time.deltaTime;

        // Two downward rays, 0.1 either side of centre and 0.5 long, detect ground, so the hero
        // stays grounded on a ledge edge.
        if (Physics.Raycast(new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z), -Vector3.up, 0.5f, noBonus) // луч
                || Physics.Raycast(new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z), -Vector3.up, 0.5f, noBonus))
        {
            if (napravlenie != 0 && !prignulsya && shag > 0.15f)
            {
                shag = 0f; // шаг равен нулю
                persHodit.PlayOneShot(step);
            }
            // Pressing "A" clears najato, and the next grounded step performs the jump. Velocity
            // is zeroed first so every jump gets the same 13 impulse, and najato is set again so
            // it fires only once per press.
            if (!najato)
            {
                uderjanie_prijka = 0f; // удержание прижка = 0 
                controller.velocity = Vector3.zero;// скорость контроллера она же скорость тела = вектору 0

                controller.AddForce(Vector3.up * 13f, ForceMode.Impulse);

                najato = true;
            }
                animat.SetBool("polet", false);// не летим
        }
        else
        {
            animat.SetBool("polet", true); // полетели 
        }
    }

    /// <summary>
    /// The parameter is never read; the field napravlenie sets the target instead.
    /// </summary>
    void najatoPravo(int pravo1_levoMinus1_stoit_nol) // метод на нажатое право
    {
            axisHodbi = Mathf.MoveTowards(axisHodbi, napravlenie, 5f * Time.deltaTime);
    }

    void Povorot() //  метод поворотов
    {
        // Keyboard input is also accepted here, so turning responds to the editor's Horizontal
        // axis even though walking does not.
        if (Input.GetAxis("Horizontal") > 0.1f || axisHodbi > 0.1f) // если горизонтальная > 0.1f или ось Ходьбы > 0.1f
        {
            rotete = 0f; // ротейт  = 0f
            right = true;// право буль равно тру
        }
        else if (Input.GetAxis("Horizontal") < -0.1f || axisHodbi < -0.1f)// иначе если  горизонтальная < - 0.1f или ось ходьбы < -0.1f
        {
            rotete = 180f;// ро тейт > 180f
            right = false;// право равно false
        }
        // Lerp on a raw Euler angle: turning from 180 back to 0 goes through the short values,
        // with no wrap handling.
        transform.eulerAngles = new Vector3(0f, Mathf.Lerp(transform.eulerAngles.y, rotete, 5f * Time.deltaTime), 0f);
    }

    void Prigaet()
    {
        if (!persKplastine)// если не платформа перс то
        {
            najato = false;// то нажато равно false
        }
        audioSo.PlayOneShot(jumpeZvuk);
    }
    /// <summary>
    /// Setting the timer to 3 pushes it past the 0.5 window, so releasing "A" ends the hold
    /// boost for the rest of that jump.
    /// </summary>
    void Prigaet1()
    {
        if (!persKplastine)// если нет plaftorm то
        {
            uderjanie_prijka = 3f;
        }
        animat.SetBool("polet", false);
    }

    /// <summary>
    /// konec makes death run only once. Freezing the body and disabling the colliders stops further
    /// triggers and falling, and one life is counted through LifeCounter.minusHP.
    /// </summary>
    private void Smert() // смерть с видимым взрывом 
    {
        if (!konec) // если не конец
        {
            audioSo.PlayOneShot(deathSound); // аудио взрвыа 
            konec = true; // делаем конец 
            vzriv.SetActive(true);// взрыв активируем
            transform.GetChild(0).gameObject.SetActive(false);
            GetComponent<Rigidbody>().isKinematic = true;           // кинематикой отметаем
            GetComponent<CapsuleCollider>().enabled = false;        // выключен каплсульный коллайдер;
            if (null != GetComponent<BoxCollider>())                // если нет null boxcollider то...
                GetComponent<BoxCollider>().enabled = false;     //боксколлайдер false
            LifeCounter.minusHP++;
        }
    }

    /// <summary>
    /// Crouching lowers and shrinks the capsule. On a platform it is also the way off: the hero is
    /// unparented, the platform script and child 1 are switched off, and the platform collider
    /// comes back after a 1 second delay.
    /// </summary>
    void Priginaetsya()// пригибание
    {
        animat.SetBool("prignutsya", true);                 // анимация пригибания или пригибающия анимация
        prignulsya = true;                                  // пригибается TRUE
        collPersa.height = 2f;                              // высота колизии героя равна 2
        collPersa.center = new Vector3(0f, -0.3f, 0f);
        if (persKplastine)                                   // Если перс находится на плостине то...
        {
            ojid1 = 0f;
            transform.parent = null;
            persKplastine = false;                           // перс на платформе равен FALSE
            plastina.GetChild(1).gameObject.SetActive(false);
            plastina.GetComponent<plastina5lvl>().enabled = false;// плостина из класа plastina5lvl диактивируем
            Invoke("CollPlastiniInvoke", 1f);
        }
    }

    void Priginaetsya1() //противоположный пригибаний 
    {
        animat.SetBool("prignutsya", false); // диактивируем пригибаний
        prignulsya = false; // пригибается снова равен False
        // Restores the standing capsule. The crouch values (height 2, centre -0.3) and these must
        // stay matched to the model.
        collPersa.height = 4.2f;
        collPersa.center = new Vector3(0f, 0.24f, 0f);
    }

    void CollPlastiniInvoke()
    {
        plastina.GetComponent<BoxCollider>().enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "finish")
        {
            // Loads the next scene by build index, so levels must stay in build order. The script
            // is disabled so nothing else runs during the load.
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
        if (other.tag == "3lvl") // если id с тегом 3lvl
        {
            other.transform.GetComponent<animScr3_1>().napravo = true;
            other.transform.GetComponent<animScr3_1>().enabled = true; //  включаем скрипт этим действием
        }
        // The platform is matched by object name, not tag. Its BoxCollider is switched off while
        // riding and re-enabled only from the crouch path.
        if (other.name == "plastina")
        {
            persKplastine = true; // он зашел на плитину
            plastina = other.transform;
            other.GetComponent<plastina5lvl>().enabled = true; // включили ей скрипт 
            plastina.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void OnTriggerExit(Collider other) // при выходе из тригера 
    {
        
        if (other.tag == "3lvl")
        {
            other.transform.GetComponent<animScr3_1>().napravo = false;
        }
    }
}
