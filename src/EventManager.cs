/*
 * Keeps one shared event hub that passes IEvent messages to every registered listener, either at
 * once through TriggerEvent or later through QueueEvent. Queued events wait in a FIFO queue that
 * Update drains each frame by calling TriggerEvent, optionally stopping once a time budget is
 * spent. The instance getter finds or creates the single component, and Init must be called for it
 * to survive scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Carries an event's payload as an untyped object, so listeners must cast GetData's result to the
/// type the sender stored.
/// </summary>
public class IEvent
{
    public string m_String;
    public object m_Data;

    public object GetData()
    {
        return m_Data;
    }
}

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Cached by the instance getter so the scene search runs only while no instance is known.
    /// </summary>
    private static EventManager s_Instance = null;

    /// <summary>
    /// When true, Update stops draining once QueueProcessTime seconds have passed, leaving the rest
    /// for later frames.
    /// </summary>
    public bool LimitQueueProcessing = false;
    /// <summary>
    /// Checked before each dequeue, so the first event always runs; with 0.005 and events taking
    /// 0.003 each, two run (0.003, then 0.006) and the third waits.
    /// </summary>
    public float QueueProcessTime = 0.0f;

    // @note 
    // 이벤트매니져는 리스너와 메시지 이벤트를 리스트 관리한다.
    // 이벤트매니져는 IEventListener를 구현한 객체를 리스너로 등록할 수 있다.
    // 등록한 객체는 이벤트가 발동 될때마다 호출된다.
    // 그러면 그 listener 안에서 HandleEvent() 함수가 호출된다.

    // The listeners for our instance 
    // will be put in this list 
    private List<IEventListener> m_ListenerList = new List<IEventListener>();

    // And we need a queue to store our
    // events, in the order they're generated
    private Queue m_eventQueue = new Queue();

    public static EventManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                // See if there is already an instance
                // this is used when going between scenes
                // to ensure that the event manager doesn't
                // get destroyed as it contains important 
                // state for the game
                s_Instance = FindObjectOfType(typeof(EventManager)) as EventManager;
            }

            // If there's no instance, create one
            if (s_Instance == null)
            {
                // Create a new game object ( which will be permanent ) 
                GameObject eventManager = new GameObject("EventManager");

                // Add the event manager script
                s_Instance = eventManager.AddComponent(typeof(EventManager)) as EventManager;
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// The instance getter never calls this, so a component it creates is destroyed on scene load
    /// unless Init is called.
    /// </summary>
    public void Init()
    {
        DontDestroyOnLoad(this);
    }

    // 매 프레임 마다 QueueEventProcess
    void Update()
    {
        // We need to count the amount of time
        // we are spending processing the queue of events
        float timer = 0.0f;
        // Unscaled real time, so the budget holds even when Time.timeScale is zero.
        float start = Time.realtimeSinceStartup;

        // While we have more events to process
        while (m_eventQueue.Count > 0)
        {
            // If we are limiting the amount of time processing
            // on the queue, break once we go over our limit
            if (LimitQueueProcessing && timer > QueueProcessTime)
                return;

            // Get the IEvent that is up for processing first
            IEvent e = m_eventQueue.Dequeue() as IEvent;

            // Process the event we have next 
            // by triggering it
            TriggerEvent(e as IEvent);

            // Update the timer
            if (LimitQueueProcessing)
                timer = Time.realtimeSinceStartup - start;
        }
    }

    // This function checks our existing 
    // listener list before dding it
    public void AddListener(IEventListener listener)
    {
        // Check if it's already on our of listeners
        // we don't want to add it if it's there
        if (!m_ListenerList.Contains(listener))
            m_ListenerList.Add(listener);
    }

    // Detach a listener from receiving events
    // does another check to make sure it's on our list
    // of listeners
    public void DetachListener(IEventListener listener)
    {
        // Double-chekc that the listener is
        // in our list of existing listeners
        if (m_ListenerList.Contains(listener))
            m_ListenerList.Remove(listener);
    }

    // This function is called immediately. 
    // We use it as the processing function for our queue
    public void TriggerEvent(IEvent evt)
    {
        // Listeners must not add or detach listeners inside HandleEvent, because changing the list
        // during foreach throws InvalidOperationException.
        foreach (IEventListener listener in m_ListenerList)
            listener.HandleEvent(evt);
    }

    // This function is used to queue events
    // so we can process them a little bit later.
    // This is best used for things that don't
    // need immediate reaction
    public void QueueEvent(IEvent evt)
    {
        m_eventQueue.Enqueue(evt);
    }

    // This function clears out our event queue
    // by setting the count to zero. This removes all of the
    // elements that were in the queue
    public void ClearEvent()
    {
        // Drops pending events without delivering them.
        m_eventQueue.Clear();
    }
}
