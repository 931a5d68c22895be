/*
 * Sets up an orthographic camera once at start so that a 10.8 by 19.2 world-unit design area fits
 * the screen's aspect, then makes the size 20% larger in every case.
 */
using UnityEngine;


//Control camera size,fit to phone
public class CameraSizeControl : MonoBehaviour {
	float devHeight = 10.8F;
	float devWidth = 19.2F;
	public bool portrait = true;

	void Start () {
		float _screenRad = ((float)Screen.width) / ((float)Screen.height);
		

		//portrait mode
		if (portrait) {
			devWidth = 10.8F;
			devHeight = 19.2F;
			// Example: 1080x2400 gives ratio 0.45 and world width 8.64 < 10.8, so the size becomes
			// 10.8/0.9 = 12, and 14.4 after the 1.2 scale.
			float worldWidth = devHeight * _screenRad;
			if (worldWidth < devWidth) {
				Debug.Log ("new orthographicSize = " + (devWidth/(2*_screenRad)));
				GetComponent<Camera> ().orthographicSize = devWidth / (2 * _screenRad);
			}
		} else {
			//lanscape mode

			devWidth = 19.2F;
			devHeight = 10.8F;
			float worldHeight = devWidth / _screenRad;
			if (worldHeight > devHeight) {
				Debug.Log ("new orthographicSize = " + (devWidth / (2 * _screenRad)));
				GetComponent<Camera> ().orthographicSize = devWidth / (2 * _screenRad);
			}


		}

        float cameraSize = GetComponent<Camera>().orthographicSize;
        GetComponent<Camera>().orthographicSize = cameraSize * 1.2f;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
