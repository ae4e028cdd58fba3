// Stand-in for NGUI's EventDelegate and its input components (buttons, triggers, toggles).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool isValid { get { return mCallback != null || (target != null && !string.IsNullOrEmpty(methodName)); } }

	// Calls the callback, or the target's parameterless method of that name (public or not).
	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null) continue;
			((Callback)Delegate.CreateDelegate(typeof(Callback), target, m))();
			return true;
		}
		Debug.LogWarning("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
		return false;
	}

	// Runs every delegate in order; one-shot delegates are removed once they have run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate d = list[i];
			if (d == null) { list.RemoveAt(i); continue; }
			d.Execute();
			if (i >= list.Count || list[i] != d) continue;
			if (d.oneShot) list.RemoveAt(i); else i++;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		EventDelegate d = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(d);
		return d;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
	{
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		Add(list, callback);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(d => d != null && d.mCallback == callback) > 0;
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;

	public void OnClick()
	{
		if (!isEnabled || !enabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// Sends functionName to target (or to this object) with the clicked object as argument.
	public void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public void OnPress(bool pressed)
	{
		if (!enabled) return;
		current = this;
		EventDelegate.Execute(pressed ? onPress : onRelease);
		current = null;
	}

	public void OnClick()
	{
		if (!enabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	// Toggles of one group (0: none) are exclusive: turning one on turns the others of its group off,
	// and one is turned off only by another.
	public int group;
	bool mValue;

	// Setting a new value runs onChange.
	public bool value
	{
		get { return mValue; }
		set
		{
			if (group != 0 && !value) return;
			if (group != 0)
				foreach (UIToggle other in FindObjectsOfType<UIToggle>())
					if (other != this && other.group == group) other.Set(false);
			Set(value);
		}
	}

	void Set(bool state)
	{
		if (mValue == state) return;
		mValue = state;
		UIToggle prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}

	public void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UIImageButton : MonoBehaviour
{
	UISprite mTarget;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	// The sprite that shows the button's state: by default the one on this object.
	public UISprite target
	{
		get { if (mTarget == null) mTarget = GetComponent<UISprite>(); return mTarget; }
		set { mTarget = value; }
	}

	public void OnPress(bool pressed)
	{
		string sprite = pressed ? pressedSprite : normalSprite;
		if (enabled && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}
