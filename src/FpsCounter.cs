/*
 * Samples frame rate: per-frame FPS values are averaged over each whole second, and those averages
 * are averaged again on destruction. The next instance's Start shows that static result and turns
 * shadows off below 40.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class FpsCounter : MonoBehaviour {

	public Text fpsText;
	int kadri;
	int sekundi;
	int oldsekundi;
	int okruglenno;
	float vesfps;

	float sredniyFps;
	int vseKadri;
	public static float FpsVnachale = 0;


	void Start()
	{
		// отсчет секунд от загрузки сцены
		oldsekundi = (int)Time.time;
		if (FpsVnachale > 5) {
			fpsText.text = FpsVnachale.ToString();
			if (FpsVnachale < 40) {
				QualitySettings.shadows = ShadowQuality.Disable;
			}
		}
	}



	void Update () {
		FePeEs ();
	}


	void OnDestroy()
	{
		// With no completed second both sums are zero, so this gives NaN and the next Start's
		// FpsVnachale > 5 check skips the display.
		FpsVnachale = sredniyFps / vseKadri;
	}

	void FePeEs()
	{
		vesfps += 1/Time.deltaTime;
		sekundi = (int)Time.time;
		kadri += 1;
		if (sekundi > oldsekundi) {
			oldsekundi = sekundi;
			okruglenno = (int)(vesfps / kadri);
			kadri = 0;
			vesfps = 0;

			sredniyFps += okruglenno;
			vseKadri += 1;
		}
	}
}
