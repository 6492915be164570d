/*
 * Sets the camera's orthographic size from the screen aspect ratio, which is cached once in a
 * static: below 1.4 gives 6.7, below 1.65 gives 6.2, below 1.7 gives 5.5; 16:9 (1.78) keeps the
 * scene value.
 */
using UnityEngine;

public class SmenaDiagonali : MonoBehaviour 
{
	private static float coeficientDiagonali = -100;
	void Start()
	{
		if (coeficientDiagonali < -90) 
		{
		coeficientDiagonali = (float)Screen.width / Screen.height;
		}

		Camera cameras = GetComponent<Camera> ();
		if (coeficientDiagonali < 1.4f) {
			cameras.orthographicSize = 6.7f;
		}
		else if (coeficientDiagonali < 1.65f) {
			cameras.orthographicSize = 6.2f;
		}
		else if (coeficientDiagonali < 1.7f) {
			cameras.orthographicSize = 5.5f;
		}
	}
}
