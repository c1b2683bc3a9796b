// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java side, so
// each construction and call is printed with its class and arguments.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string f_className;

		public AndroidJavaObject(string className, params object[] args)
		{
			f_className = className;
			Print("new", args);
		}

		public void Call(string methodName, params object[] args) { Print(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Print("static " + methodName, args); }

		void Print(string what, object[] args)
		{
			Console.WriteLine("AndroidJava " + f_className + " " + what + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
