/*
 * Plays a staged fireworks effect. Initilize must run first to find and hide the ten child fires.
 * PlayFireWorks then reveals them one by one from a coroutine and plays a sound, and StopFireWorks
 * clears looping and halts that coroutine.
 */
using UnityEngine;
using System.Collections;

public class FireWork : MonoBehaviour {
	 UISpriteAnimation[] mFires;

	 int FIRE_MAX_COUNT = 10;
	 
	 float[] mPlayDelayTimes = {
		0.0f, 0.3f, 0.5f, 0.68f, 0.78f, 0.85f, 0.9f, 0.9f,1.0f,1.3f
	};
	 public void Initilize()
	{
		mFires = new UISpriteAnimation[FIRE_MAX_COUNT];
		
		for (int i = 0; i < FIRE_MAX_COUNT; i++)
		{
			mFires[i] = transform.FindChild( "Fire_" + i).GetComponent<UISpriteAnimation>();
			mFires[i].gameObject.SetActive( false);
		}
	}

	 public void PlayFireWorks()
	{
		StartCoroutine("DelayFireWorks");

        SoundManager.Instance.PlayFX(SoundData.FX_BINGO_SUCCESS_FIREWORK);
	}



	 IEnumerator DelayFireWorks()
	{	
		for (int i = 0; i < mFires.Length; i++)
		{
			mFires[i].loop = true;
			// Each delay is waited after the previous fire, so the delays add up: fire 2 appears
			// 0.8 s in.
			yield return new WaitForSeconds(mPlayDelayTimes[i]);
			mFires[i].gameObject.SetActive( true);
			mFires[i].Reset();
		}
		
	}

	 public void StopFireWorks()
	{
		for (int j = 0; j < mFires.Length; j++)
		{
			mFires[j].loop = false;
		}

		StopAllCoroutines();
	}
}
