// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: calls go by Java class name to handlers
// registered with AndroidJava.Register (the phone's stand-in in stubs/Android); unknown classes answer default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidJava
	{
		static readonly Dictionary<string, Func<string, object[], object>> handlers = new Dictionary<string, Func<string, object[], object>>();

		// handler(memberName, args): methods get their arguments; Get/GetStatic get the field name and no arguments;
		// a constructor with arguments calls "<init>".
		public static void Register(string className, Func<string, object[], object> handler) { lock (handlers) handlers[className] = handler; }

		internal static object Dispatch(string className, string member, object[] args)
		{
			Func<string, object[], object> handler;
			lock (handlers) handlers.TryGetValue(className, out handler);
			return handler == null ? null : handler(member, args ?? new object[0]);
		}

		internal static T As<T>(object value) => value == null ? default : value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
	}

	public class AndroidJavaObject : IDisposable
	{
		public string className { get; }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (args != null && args.Length > 0) AndroidJava.Dispatch(className, "<init>", args);
		}

		public void Call(string methodName, params object[] args) => AndroidJava.Dispatch(className, methodName, args);
		public T Call<T>(string methodName, params object[] args) => AndroidJava.As<T>(AndroidJava.Dispatch(className, methodName, args));
		public void CallStatic(string methodName, params object[] args) => AndroidJava.Dispatch(className, methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => AndroidJava.As<T>(AndroidJava.Dispatch(className, methodName, args));
		public T Get<T>(string fieldName) => AndroidJava.As<T>(AndroidJava.Dispatch(className, fieldName, null));
		public T GetStatic<T>(string fieldName) => AndroidJava.As<T>(AndroidJava.Dispatch(className, fieldName, null));
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
