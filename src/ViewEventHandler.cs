/*
 * Process-wide listener registry: the instance getter creates a ViewEventHandler on a new
 * GameObject on first use, and TriggerEvent calls each registered listener synchronously in
 * registration order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViewEventHandler : MonoBehaviour
{
	public enum EventType
	{
		IDLE = 0,
		NETWORK_ERROR = 1
	}
	
	public interface IViewEventListener
	{
		void OnViewEvent(EventType type, object[] param);
	}
	
	private List<IViewEventListener> m_ListenerList = new List<IViewEventListener>();
	private Queue m_eventQueue = new Queue();
	
	public bool LimitQueueProcessing = false;
	public float QueueProcessTime = 0.0f;
	
	private static ViewEventHandler s_Instance = null;
	public static ViewEventHandler instance
	{
		get
    	{
			if( s_Instance == null )
			{		
				GameObject go = new GameObject ("ViewEventHandler");
				s_Instance = go.AddComponent (typeof(ViewEventHandler)) as ViewEventHandler;
			}
			return s_Instance;
		}
	}
	
	private void Update()
	{
	}
	
	/// <summary>
	/// Duplicates are ignored, so a listener receives each event once.
	/// </summary>
	public void AddListener(IViewEventListener listener)
	{
		if(!m_ListenerList.Contains(listener))
		{
			m_ListenerList.Add(listener);
		}
	}
	
	public void DetachListener(IViewEventListener listener)
	{
		if(m_ListenerList.Contains(listener))
		{
			m_ListenerList.Remove(listener);
		}
	}
	
	/// <summary>
	/// Object here is UnityEngine.Object, passed to the object[] listener parameter by array
	/// covariance. Listeners must not add or detach during dispatch, since changing the list
	/// mid-foreach throws.
	/// </summary>
	public void TriggerEvent (EventType type, Object[] param)
	{
		foreach (IViewEventListener viewEventListener in m_ListenerList)
		{
			viewEventListener.OnViewEvent(type, param);
		}
	}
	
	public void ClearEvent()
	{
		m_eventQueue.Clear ();
	}
}
