/*
 * Counts lives lost across scene loads through the static minusHP, which PodVodoi's death code
 * increments. Start shows one heart per remaining life and requests an interstitial ad. When
 * Update sees minusHP differ from its value at scene start, it schedules the ad once. After a
 * one-second countdown it reloads the level, or, past 25 losses, shows the death screen and
 * returns to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class LifeCounter : MonoBehaviour {

	public static int minusHP = 0;
	//чтение
	public GameObject[] hepeshki;
	//отоброжение
	private int oldHP = 0;
	public GameObject ekranSmerti;

	//реклама
	public GameObject plus3Btn;
	private InterstitialAd interstitial;
	private bool noReclam = false;
	void Start()
	{
		oldHP = minusHP;
		// With minusHP 4, hearts at indices up to Length - 5 are activated, for example 0 to 25
		// for 30 hearts.
		for(int i=0; i<hepeshki.Length- minusHP; i++)
		{
			hepeshki[i].SetActive(true);
		}
		//если FINISH убрать кнопку
		if (null != plus3Btn) {
			plus3Btn.SetActive (false);
		}
		RequestInterstitial();
	}
	private float rest = 1;
	public void Rest()
	{
		//сбрасывает
		minusHP = 0;
		SceneManager.LoadScene(0);
	}
	private bool startReclami = true;
	void Update()
	{
		
		// oldHP is fixed in Start, so once a life is lost this branch runs every frame until the
		// countdown loads a scene.
		if (oldHP != minusHP)
		{
			if (startReclami == true) {
				startReclami = false;
				Invoke("Reclam",0.7f);
			}

			if (minusHP > 25) {
				//конец игры
				ekranSmerti.SetActive (true);
				rest -= Time.deltaTime;
				if (rest < 0) {
					SceneManager.LoadScene (0);
					enabled = false;
					minusHP = 0;
				}
			}
			else {
				//перезапуск уровня
				rest -= Time.deltaTime;
				if (rest < 0) {	
					SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
					enabled = false;
				}
			}
		}
	}
	private void RequestInterstitial()
	{
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";

		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		// Create an ad request.
		var request = new GoogleMobileAds.Api.AdRequest.Builder()
			.AddExtra("npa", "1")
			.Build();

		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	void Reclam()
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show ();
			interstitial.Destroy ();
		}
	}

	void OnDestroy()
	{
		// реклама не нужна после сцены
		if (null != interstitial) {
			interstitial.Destroy ();
		}
	}
}
