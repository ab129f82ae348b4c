/*
 * Draws a demo text panel with Unity's immediate-mode GUI: two labels and a button that opens a
 * web page.
 */
using UnityEngine;
/// <summary>
/// This class is simply used to populate the demo text.
/// </summary>
public class SampleInfo : MonoBehaviour
{
    /// <summary>
    /// Unity calls OnGUI one or more times per frame, so the layout and the button check rerun on
    /// each call.
    /// </summary>
    private void OnGUI ()
        {
        
                        GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
                        if(GUILayout.Button("http://itween.pixelplacement.com")) Application.OpenURL("http://itween.pixelplacement.com");
                        GUILayout.EndHorizontal();
        }
}
