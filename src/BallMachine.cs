/*
 * Shows each drawn bingo ball as a colored prefab in a short stack, voices its number and drains a
 * countdown fill until the next draw. OnUpdate reads CurrentBall from the PlayDocument and maps it
 * to a B-I-N-G-O column. SetResource then instantiates the ball, records it with the document,
 * appends it to mGameObjects and tweens the stack again. Five balls are normally kept: adding a
 * sixth shrinks the oldest and removes it half a second later. StartBall is a separate path that
 * picks a random column and an unused number instead of reading the document.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallMachine : ViewBase{
	private List< GameObject > mGameObjects;
	
	/// <summary>
	/// Numbers already drawn by GetRandomNumber; cleared on each OnEnable so no number repeats
	/// within one activation.
	/// </summary>
	private List < int > mGeneratedRandomNumber;
	private UISprite mTimerProgress;
	
	void Awake()
	{
		mGameObjects = new List < GameObject >();
		mGeneratedRandomNumber = new List<int>();
		mTimerProgress = transform.FindChild("Timer").GetComponent<UISprite>();
	}
	
	protected override VisibleFlag GetInitialVisible()
	{
        return VisibleFlag.VISIBLE;
	}
	
	public void Start()
	{

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public override void OnUpdate()
	{
		PlayDocument doc = ViewManager.Instance().GetDocument() as PlayDocument;

		string column = GetColumnName(doc.CurrentBall);
		SetResource(column, doc.CurrentBall.ToString());

		SoundManager.Instance.PlayLanguageSound(GameData.GameInfo.SELECTED_LANGUAGE, doc.CurrentBall.ToString());

		// Countdown length from a table indexed by room level and play-speed level;
		// UpdateTimeProgress reads it as seconds.
		float value = Constants.GameDefines.BALL_MACHINE_SPEED_VALUE[GameDataHandler.instance.mInGameInfo.mRoomLevel,
		                                                             GameDataHandler.instance.mInGameInfo.mPlaySpeedLevel];
		StartCoroutine(UpdateTimeProgress(value));
	}

	/// <summary>
	/// Uses wall-clock DateTime rather than frame time, so the fill follows real elapsed seconds.
	/// For example, a value of 4 gives a fill of 0.75 after 1 s and reaches 0 at 4 s.
	/// </summary>
	IEnumerator UpdateTimeProgress(float value)
	{
		System.DateTime startTime = System.DateTime.Now;

		float delta = 0;
		while(delta < value)
		{
			System.TimeSpan tempTimeSpan = System.DateTime.Now - startTime;
			delta = (float)tempTimeSpan.TotalMilliseconds * 0.001f;
			mTimerProgress.fillAmount = ( 1f - (delta/value));
			yield return null;
		}
	}

	/// <summary>
	/// Five bands of 15 numbers each; 37, for example, gives N. Numbers outside 1–75 give null,
	/// which makes SetResource return false before any ball is created.
	/// </summary>
	string GetColumnName(int number)
	{
		string column = null;

		if(number >= 1 && number <= 15)
		{
			column = "B";
		}
		else if(number >= 16 && number <= 30)
		{
			column = "I";
		}
		else if(number >= 31 && number <= 45)
		{
			column = "N";
		}
		else if(number >= 46 && number <= 60)
		{
			column = "G";
		}
		else if(number >= 61 && number <= 75)
		{
			column = "O";
		}

		return column;
	}
	
	void StartBall()
	{
		string[] ball = GenerateBall();
		string columnString = ball[0];
		string ballString = ball[1];
		SetResource(columnString, ballString);
	}
	
	string[] GenerateBall()
	{
		string columnString = RandomColumnName();
		string ballString = GetRandomBall(columnString);
		return new string[]{columnString, ballString};
	}	
	
	bool SetResource(string column, string number)
	{
		if (string.Empty.Equals(column) || column == null) return false;
		
		column = column.ToUpper();
		
		// Spawned at the machine's position with z lowered by one, then parented to the machine.
		GameObject ball = Instantiate(Resources.Load ("Prefabs/Ball"), transform.position+new Vector3(0,0,-1), Quaternion.identity) as GameObject;
		ball.transform.parent = transform;
		
		UISprite ballColor = ball.transform.FindChild("Color").GetComponent(typeof(UISprite)) as UISprite;
		if("B".Equals(column)){
			ballColor.spriteName = "Ball_B";
		}
		else if("I".Equals(column)){
			ballColor.spriteName = "Ball_I";
		}
		else if("N".Equals(column)){
			ballColor.spriteName = "Ball_N";
		}
		else if("G".Equals(column)){
			ballColor.spriteName = "Ball_G";
		}
		else if("O".Equals(column)){
			ballColor.spriteName = "Ball_O";
		}
		else{
			return false;
		}

		UILabel ballNumber = ball.transform.FindChild("Number").GetComponent(typeof(UILabel)) as UILabel;
		ballNumber.text = number;
		
		PlayDocument doc = ViewManager.Instance().GetDocument() as PlayDocument;
		// Only balls that pass the column check are recorded with the document and animated.
		doc.AddGeneratedBall(number);
		AddGameObjectInList(ball);
		startAnimation();
		return true;
	}	
	
	/// <summary>
	/// The newest ball drops to y -47 and gets a small punch once it lands. Older balls, by their
	/// distance from it, move to y -118, -160, -202 and -300 at half scale. A ball five places back
	/// is the one AddGameObjectInList is already shrinking, so it gets no tween.
	/// </summary>
	private void startAnimation()
	{
		int popIndex = mGameObjects.Count-1;
		
		GameObject popBall = mGameObjects[popIndex];
		UISprite texture = popBall.transform.FindChild("Color").GetComponent(typeof(UISprite)) as UISprite;
		float popWidth = texture.width;
		float scale = 0.5f;
		
		
		for(int i=0; i<=popIndex; i++)
		{
			GameObject obj = mGameObjects[i];
			
			if(i!=popIndex)
			{
				float duration1 = 0.3f;
				float duration2 = 0.3f;
				if((popIndex-i) == 1)
				{
					TweenPosition tp =  TweenPosition.Begin(obj, duration1, new Vector3(0, -118, 0));
					tp.method = UITweener.Method.EaseOut;
					TweenScale ts = TweenScale.Begin(obj, duration2, new Vector3(scale, scale, 1));
					ts.method = UITweener.Method.EaseIn;
				}
				else if((popIndex-i) == 2)
				{
					TweenPosition tp =  TweenPosition.Begin(obj, duration1, new Vector3(0, -160, 0));
					tp.method = UITweener.Method.EaseOut;
					TweenScale ts = TweenScale.Begin(obj, duration2, new Vector3(scale, scale, 1));
					ts.method = UITweener.Method.EaseIn;
				}
				else if((popIndex-i) == 3)
				{
					TweenPosition tp =  TweenPosition.Begin(obj, duration1, new Vector3(0, -202, 0));
					tp.method = UITweener.Method.EaseOut;
					TweenScale ts = TweenScale.Begin(obj, duration2, new Vector3(scale, scale, 1));
					ts.method = UITweener.Method.EaseIn;
				}
		
				else if((popIndex-i) == 4)
				{	
					TweenPosition tp =  TweenPosition.Begin(obj, duration1, new Vector3(0, -300, 0));
					tp.method = UITweener.Method.EaseOut;
					TweenScale ts = TweenScale.Begin(obj, duration2, new Vector3(scale, scale, 1));
					ts.method = UITweener.Method.EaseIn;
				}
				
			}
			else
			{	
				float duration = 0.35f;
				if(popIndex == 0)
				{
					TweenPosition.Begin(obj, duration, new Vector3(0, -47, 0));
					iTween.PunchPosition(obj, iTween.Hash("y", 0.005f, "easeType", "easeInOutBack" , "delay" , duration + 0.05f) );
				}
				else
				{	
					TweenPosition.Begin(obj, duration, new Vector3(0, -47, 0));
					iTween.PunchPosition(obj, iTween.Hash("y", 0.005f, "easeType", "easeInOutBack" , "delay" , duration + 0.05f) );
				}
			}
			
			
		}
	}
	
	public void AddGameObjectInList(GameObject obj)
	{
		int size = mGameObjects.Count;
		
		// With five balls already held, the oldest is shrunk and removed after 0.5 s, so the list
		// briefly holds six.
		if(size >= 5)
		{
			GameObject removeObj = mGameObjects[0];
			TweenScale ts = TweenScale.Begin(removeObj, 0.3f, new Vector3(0,0,360));	
			ts.method = UITweener.Method.Linear;
			StartCoroutine("RemoveGameObject");
		}
		mGameObjects.Add(obj);
	}
	
	/// <summary>
	/// Removes index 0, the ball that AddGameObjectInList scheduled.
	/// </summary>
	IEnumerator RemoveGameObject()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject removeObj = mGameObjects[0];
		Destroy(removeObj);
		mGameObjects.RemoveAt(0);
	}
	
	public void onEvent()
	{
	}	
	
	private float caculateMoveXpos()
	{
		return 0;
	}  	
	
	private string RandomColumnName()
	{
		// The int overload excludes the upper bound, so 0 to 4 covers all five letters and the
		// null return is not reached.
		int random = Random.Range(0,5);
		switch(random)
		{
		case 0:
			return "B";
		case 1:
			return "I";
		case 2:
			return "N";
		case 3:
			return "G";
		case 4:
			return "O";
		}
		return null;
	}
		
	private string GetRandomBall(string columnString)
	{
		if (string.Empty.Equals(columnString) || columnString == null)
			return null;
		
		columnString = columnString.ToUpper();
		
		if(columnString.Equals("B")){
			return GetRandomNumber(0,15).ToString();
		}else if(columnString.Equals("I")){
			return GetRandomNumber(16,30).ToString();
		}else if(columnString.Equals("N")){
			return GetRandomNumber(31,45).ToString();	
		}else if(columnString.Equals("G")){
			return GetRandomNumber(46,60).ToString();
		}else if(columnString.Equals("O")){
			return GetRandomNumber(61,75).ToString();
		}
		return null;
	}
	
	/// <summary>
	/// Draws with Random.Range(min, max) until it finds a value not yet in mGeneratedRandomNumber,
	/// then records that value.
	/// </summary>
	private int GetRandomNumber(int max, int min)
	{
		int random;
		while(true)
		{
			random  = Random.Range(min,max);
			if(!mGeneratedRandomNumber.Contains(random))
			{
				mGeneratedRandomNumber.Add(random);
				break;
			}
		}
		return random;
	}

	void OnEnable()
	{
		// A new activation starts a new set of random draws.
		mGeneratedRandomNumber.Clear();
	}
	
	void OnDisable()
	{
		// Destroys every ball instance so a re-enabled machine starts with an empty stack.
		Close();
	}
	
	void Close(){
		GameObject obj = null;
		
		for(int i = 0; i<mGameObjects.Count ; i++){
			obj = mGameObjects[i];
			Destroy (obj);
			obj = null;
		}
		mGameObjects.Clear();
		
	}	
	
	public override void OnUpdate(int flag, object[] param)
	{
	}

	protected override void CloseView()
	{

	}
}
