using UnityEngine;

/// <summary>
/// Move sample.<para />
/// Simple sample which uses MoveBy() to see iTween in action. <para />
/// </summary>

public class MoveSample : MonoBehaviour
{
	/// <summary>
	/// Start runs once, before the first frame; the ping-pong loop then moves the object 2 units on
	/// x and back, endlessly.
	/// </summary>
	void  Start (){
		iTween.MoveBy (gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
