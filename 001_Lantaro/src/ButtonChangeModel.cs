/*
 * Shows a square GUITexture button and switches the Live2D model when it is pressed: by touch on
 * Android and iPhone, and by mouse click on other platforms.
 */
using UnityEngine;

public class ButtonChangeModel : MonoBehaviour {

	void Awake()
	{
		// Integer division, so a 1280-pixel screen height gives a 91-pixel square.
		int length = Screen.height / 14;
		Rect rect = new Rect(0, 0, length, length);
		GetComponent<GUITexture>().pixelInset = rect;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Handle touches
			foreach ( Touch touch in Input.touches ) {
				if ( GetComponent<GUITexture>().HitTest( touch.position, Camera.main ) )
				{
					if ( touch.phase == TouchPhase.Began )
					{
						LAppLive2DManager.Instance.ChangeModel();
					}
				}
			}
		}
	}

	void OnMouseDown()
	{
		
		// Skipped on Android and iPhone so that a touch is handled only by Update.
		if(Application.platform != RuntimePlatform.Android
			&& Application.platform != RuntimePlatform.IPhonePlayer)
		{
			LAppLive2DManager.Instance.ChangeModel();
		}
		
	}
}
