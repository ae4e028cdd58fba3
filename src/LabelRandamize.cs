/*
 * Reveals a label's text one character at a time from left to right. The current position cycles
 * through digits each frame and then settles on its real character. RandomText sets the text, the
 * delay per character and the count of unsettled characters, and enables the component. Update
 * then settles one more position each time the delay passes. MakeRandomLabel adds the component to
 * an object and marks it to remove itself when done.
 */
using UnityEngine;
using System;

public class LabelRandamize : MonoBehaviour
{
	private const string randamText = "0123456789";
	public UILabel label;
	public bool autoDestroy = false;
	
	
	[SerializeField]
	private string text;
	private float randomTime;
	private float startTime;
	private int randomIndex;
	
	private int numberIndex;
	
	// Use this for initialization
	void Start ()
	{
		if(label == null)
		{
			label = GetComponent<UILabel>();
		}
		
		// The component stays disabled unless there is text to reveal; RandomText re-enables it,
		// and so restarts a reveal that MakeRandomLabel began before Start ran.
		enabled = false;
		
		if(text != null)
		{
			RandomText(text , randomTime);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// randomIndex counts the characters not yet settled; at zero the full text is shown and
		// the component disables or destroys itself.
		if( randomIndex <= 0 )
		{
		    enabled = false;
			label.text = text;
			
			if(autoDestroy)
				Destroy( this );
			return;
		}

		// The characters before numberIndex are settled; the one at numberIndex rolls on each frame
		// and settles on the text's character once randomTime has passed.
		numberIndex = text.Length - randomIndex;
		// The rolling character is reused only when the label ends exactly one past the settled
		// prefix; otherwise a random digit starts the roll. For text "42" at numberIndex 1, a
		// label "4" has length 1, so a random digit is picked, while a label "47" yields '7',
		// which advances to '8'.
		char num = label.text.Length == numberIndex + 1 ? label.text[numberIndex] : GetRandChar();
		num = GetNextChar(num);
		
		if ( Time.time - startTime > randomTime)
		{
			num = text[numberIndex];
			--randomIndex;
			startTime = Time.time;
		}
		label.text = text.Substring(0, numberIndex) + num;
	}
	
	public void RandomText(string text ,float time)
	{
		this.text = text;
		randomTime = time;
		enabled = true;
		startTime = Time.time;
		randomIndex = text.Length;
	}
	
	public static LabelRandamize MakeRandomLabel(GameObject go , string text , float time)
	{
		LabelRandamize rand = go.AddComponent<LabelRandamize>();
		
		rand.autoDestroy = true;
		
		rand.RandomText(text , time);
		
		return rand;
	}
	
		
	char GetRandChar()
	{				
		return randamText[UnityEngine.Random.Range(0 , randamText.Length)];
	}
	
	/// <summary>
	/// Returns the following digit, wrapping '9' back to '0'; any character that is not a digit
	/// gives a space.
	/// </summary>
	char GetNextChar(char s)
	{
		for( int i = 0 ; i < randamText.Length; ++i)
		{
			if( randamText[i].Equals(s) )
			{
				//0終了
				if( i == ( randamText.Length -1 ))
				{
					return randamText[0];
				}
				
				return  randamText[i + 1];
			}
		}
		
		return ' ';
	}
}
