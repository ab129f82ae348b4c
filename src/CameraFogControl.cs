/*
 * Sets global fog to fogState only while this camera renders, then restores the previous setting
 * so other cameras keep their own.
 */
using UnityEngine;
     
public class CameraFogControl : MonoBehaviour {
 
    public bool fogState = false;
    bool fogSaveState = false;
 
    void OnPreRender () 
	{
		fogSaveState = RenderSettings.fog; 
		RenderSettings.fog = fogState; 
	}
	    
    void OnPostRender () 
	{ 
		RenderSettings.fog = fogSaveState; 
	}
}
