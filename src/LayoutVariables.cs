/*
 * Lists named screen layout choices, each by device and orientation.
 */
using UnityEngine;
using UnityEngine.UI;

public enum LayoutVariables {
    DefaultLayout,
	PhonePortrait1080x1920,
	PhoneLandscape1920x1080,
	IpadPortrait,
	IpadLandscape,
	
}
