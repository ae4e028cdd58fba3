/*
 * Runs callbacks after a delay that Update counts down, optionally repeating. SetTimer returns an
 * increasing id starting at 0, which the other methods use to find a timer. The list is created in
 * Start, and Update does nothing until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class Timer : MonoBehaviour {
	private class TimerItem {
		public System.Action callback;
		public float delay;
		public float currentDelay;
		public bool repeat;
		public int id;

		public TimerItem(System.Action callback,float delay,bool repeat,int id)	{
			this.callback=callback;
			this.delay=delay;
			this.repeat=repeat;
			this.id=id;
			this.currentDelay=delay;
		}
	}

	private int currentId = 0;
	private readonly Object lockThis = new Object();
	private List<TimerItem> items;

	public Timer() {
	}

	void Start() {
		items=new List<TimerItem>();
	}
	
	/// <summary>
	/// Holds lockThis while taking the id and adding the item, so two callers never receive the
	/// same id.
	/// </summary>
	public int SetTimer(System.Action callback,float delay,bool repeat) {
		int rt=0;
		lock(lockThis) {
			rt=currentId;
			items.Add(new TimerItem(callback,delay,repeat,currentId));
			currentId++;
		}
		return rt;
	}
	
	/// <summary>
	/// Takes the id that SetTimer returned and reloads that timer's full delay.
	/// </summary>
	public void ResetTimer(int timer) {
		ModifyTimer(timer,null,null,null,true);
	}

	public void DeleteTimer(int timer) {
		lock(lockThis) {
			for(int i=0;i<items.Count;i++) {
				if(items[i].id==timer) {
					items.RemoveAt(i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Clears repeat only, so the timer still fires once more and is then removed by Update.
	/// </summary>
	public void TerminateTimer(int timer) {
		for(int i=0;i<items.Count;i++) {
			if(items[i].id==timer)	{
				items[i].repeat=false;
				break;
			}
		}
	}

	public bool HasTimer(int timer) {
		for(int i=0;i<items.Count;i++) {
			if(items[i].id == timer) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Null arguments leave fields as they are; reset copies the possibly new delay into
	/// currentDelay, so delay 3 with reset restarts the countdown at 3.
	/// </summary>
	public void ModifyTimer(int timer,System.Action callback,float? delay,bool? repeat,bool reset) {
		for(int i=0;i<items.Count;i++) {
			if(items[i].id==timer) {
				if(callback!=null)	items[i].callback=callback;
				if(delay!=null)	items[i].delay=(float)delay;
				if(repeat!=null)	items[i].repeat=(bool)repeat;
				if(reset)	items[i].currentDelay=items[i].delay;
			}
		}
	}

	void Update() {
		if(items==null)	return;
		for(int i=0;i<items.Count;i++) {
			items[i].currentDelay-=Time.deltaTime;
			if(items[i].currentDelay<=0) {
				TimerItem item=items[i];
				item.callback();
				// The callback may have deleted this timer or an earlier one, so i is found again;
				// a deleted timer leaves the next one at i.
				int at=items.IndexOf(item);
				if(at<0)	i--;
				else {
					i=at;
					// A repeating timer reloads the full delay without carrying the overshoot:
					// with delay 1 and frames of 0.6 s it fires at 1.2 s, then again at 2.4 s.
					if(items[i].repeat)	items[i].currentDelay=items[i].delay;
					else {
						items.RemoveAt(i);
						i--;
					}
				}
			}
		}
	}

	private int oldCount;
	/// <summary>
	/// Subtracts 1 from each countdown per pass, then restarts itself after another second.
	/// </summary>
	private IEnumerator DelayTime(float time) {
		yield return new WaitForSeconds(time);

		for(int i=0;i<items.Count;i++) {
			int elapseTime;
			elapseTime = (System.Environment.TickCount - oldCount) / (60/4);
			items[i].currentDelay -= (1);
			
			if(items[i].currentDelay<=0) {
				items[i].callback();
				if(items[i].repeat)	items[i].currentDelay=items[i].delay;
				else {
					items.RemoveAt(i);
					i--;
				}
			}
		}
		StartCoroutine(DelayTime(1f));
	}

	void timer_Elapsed(System.Object sender, System.Timers.ElapsedEventArgs e) {
		for(int i=0;i<items.Count;i++) {
			if(items[i].repeat)	items[i].currentDelay = items[i].delay;
			else {
				items.RemoveAt(i);
				i--;
			}
		}
	}
}
