/*
 * Hosts an APIController as a Unity component: Start creates and initializes it and registers it
 * as the NetworkManager's retry confirmer, OnGUI draws its tools, and Update pans its scroll
 * position by the first touch's drag.
 */
using UnityEngine;

public class APIView : MonoBehaviour
{


	const float touchScrollScale = 10f;

	APIController control;
	Touch touch;

	// Use this for initialization
	void Start()
	{
		control = new APIController();
		control.Initialize();
		MVP.MonoSingleton<MVP.NetworkManager>.Instance.RetryConfirmer = control;
	}

	void OnGUI()
	{
		control.DrawAPITools();
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.touchCount > 0)
		{
			touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved)
			{
				// Drag is scaled tenfold, with y added and x subtracted; a drag of (2, 3) moves
				// scroll x by -20 and y by +30.
				control.scrollPosition.y = control.scrollPosition.y + touch.deltaPosition.y * touchScrollScale; 
				control.scrollPosition.x = control.scrollPosition.x - touch.deltaPosition.x * touchScrollScale; 
			}
		}
	}
}
