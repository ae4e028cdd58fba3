/*
 * Contract for any object given an IEvent through HandleEvent, which answers with a bool result.
 */
using UnityEngine;

public interface IEventListener{
	bool HandleEvent(IEvent evt);
}
