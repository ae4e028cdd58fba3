using UnityEngine;

/// <summary>
/// Rotate sample.<para />
/// Simple sample which uses PunchPosition() to see iTween in action. <para />
/// </summary>

public class RotateSample : MonoBehaviour
{

	/// <summary>
	/// Punches position by 0.25 on y once, after a 0.4 second delay; no loop type is set.
	/// </summary>
	void  Start (){
		iTween.PunchPosition (gameObject, iTween.Hash("y", .25, "easeType", "easeInOutBack", "delay", .4));
	}
}
