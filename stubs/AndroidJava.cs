// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass and the Android channel SDK behind them
// (com.csharp.message.MUtils: sign-in, payment, ads, events). The device is not rebuilt: every call is
// recorded in `Calls`; Call<T>/CallStatic<T> answer with the value the host set for that method name
// (`SetAnswer`), else 0, "" or null, and a returned Java object is one that records the calls made on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public class JavaCall
		{
			public string className;
			public string method;
			public object[] args;
		}

		public static readonly List<JavaCall> Calls = new List<JavaCall>();
		static readonly Dictionary<string, object> answers = new Dictionary<string, object>();

		// Host side: what the device answers for a method, until changed; Reset forgets answers and calls.
		public static void SetAnswer(string method, object value)
		{
			answers[method] = value;
		}

		public static void Reset()
		{
			Calls.Clear();
			answers.Clear();
		}

		public string className { get; private set; }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Answer<T>(methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Answer<T>(methodName);
		}

		void Record(string methodName, object[] args)
		{
			Calls.Add(new JavaCall { className = className, method = methodName, args = args ?? new object[0] });
		}

		T Answer<T>(string methodName)
		{
			object value;
			if (answers.TryGetValue(methodName, out value) && value != null)
			{
				if (value is T)
					return (T)value;
				return (T)Convert.ChangeType(value, typeof(T));
			}
			if (typeof(T) == typeof(string))
				return (T)(object)"";
			// An object getter (getInstance, currentActivity) hands back an object of this same class.
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
				return (T)(object)new AndroidJavaObject(className);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
