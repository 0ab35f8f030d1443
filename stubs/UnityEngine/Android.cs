// Stand-in for Unity's Android Java bridge: each call that would reach the Android side is printed.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		protected string name;

		protected AndroidJavaObject() { }

		public AndroidJavaObject(string className, params object[] args) {
			name = className;
			Print("new " + className, args);
		}

		/// <summary>
		/// Makes a new printing object named after the field, whereas Unity reads the static Java
		/// field.
		/// </summary>
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject { name = name + "." + fieldName }; }

		public void Call(string methodName, params object[] args) { Print(name + "." + methodName, args); }

		public void CallStatic(string methodName, params object[] args) { Print(name + "." + methodName, args); }

		public void Dispose() { }

		public override string ToString() { return name; }

		private static void Print(string call, object[] args) {
			Console.WriteLine("android: " + call + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { name = className; }
	}
}
