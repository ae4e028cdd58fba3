using UnityEngine;
/// <summary>
/// Sample info.<para />
/// Simple GUI to tell the user about iTween. <para />
/// </summary>
public class SampleInfo : MonoBehaviour
{
	/// <summary>
	/// OnGUI can run several times per frame, so this layout is rebuilt on every call.
	/// </summary>
	void OnGUI (){
		GUILayout.Label ("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		// BeginHorizontal must be paired with EndHorizontal below, or the IMGUI layout fails.
		GUILayout.BeginHorizontal ();
		GUILayout.Label ("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		// Button returns true only on the call in which it is clicked.
		if(GUILayout.Button("http://itween.pixelplacement.com")){
			Application.OpenURL("http://itween.pixelplacement.com");
		}
		GUILayout.EndHorizontal ();
	}
}
