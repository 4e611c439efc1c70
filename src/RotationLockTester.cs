/*
 * Limits autorotation to portrait, at startup and again each time the app resumes from pause.
 */
using UnityEngine;

public class RotationLockTester : MonoBehaviour {
	void Awake () {
		// called on object startup
		InitLandscapeSupport ();
	}
	
	void OnApplicationPause (bool pause)
	{
		if (!pause)
			InitLandscapeSupport ();
	}
	
	void InitLandscapeSupport()
	{
		// launch in portrait mode only
		const bool LANDSCAPE = false;
		// Only upright portrait may autorotate, and the other three orientations are switched off.
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = LANDSCAPE;
		Screen.autorotateToLandscapeLeft = LANDSCAPE;
		Screen.autorotateToLandscapeRight = LANDSCAPE;
	}	
}
