// Stand-in for the Unity engine's bridge to Java on Android. A Java class is found among the types marked
// [JavaClass] (the Android-side stand-in in stubs/Android) by its simple name, the last part of the Java
// name, and its members are called by reflection. Not Unity's code.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Not Unity API: marks a type of the Android-side stand-in that AndroidJavaClass can reach.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JavaClassAttribute : Attribute { }

	public class AndroidJavaObject
	{
		readonly object target;
		readonly Type type;
		internal AndroidJavaObject(object target, Type type) { this.target = target; this.type = type; }

		const BindingFlags Any = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;

		object CallAny(string methodName, object[] args)
		{
			MethodInfo m = type.GetMethods(Any).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			if (m == null) throw new MissingMethodException("java.lang.NoSuchMethodError: " + type.Name + "." + methodName);
			try { return m.Invoke(m.IsStatic ? null : target, args); }
			catch (TargetInvocationException ex) { throw ex.InnerException; }
		}
		object GetAny(string fieldName)
		{
			FieldInfo f = type.GetField(fieldName, Any);
			if (f != null) return f.GetValue(f.IsStatic ? null : target);
			PropertyInfo p = type.GetProperty(fieldName, Any);
			if (p == null) throw new MissingFieldException("java.lang.NoSuchFieldError: " + type.Name + "." + fieldName);
			return p.GetValue(p.GetGetMethod().IsStatic ? null : target);
		}
		static T Wrap<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return value == null ? default(T) : (T)(object)new AndroidJavaObject(value, value.GetType());
			return (T)value;
		}

		public void Call(string methodName, params object[] args) { CallAny(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(CallAny(methodName, args)); }
		public T Get<T>(string fieldName) { return Wrap<T>(GetAny(fieldName)); }
		public void CallStatic(string methodName, params object[] args) { CallAny(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(CallAny(methodName, args)); }
		public T GetStatic<T>(string fieldName) { return Wrap<T>(GetAny(fieldName)); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null, Find(className)) { }
		static Type Find(string className)
		{
			string simple = className.Substring(className.LastIndexOf('.') + 1);
			Type t = typeof(AndroidJavaClass).Assembly.GetTypes().FirstOrDefault(x => x.Name == simple && x.IsDefined(typeof(JavaClassAttribute), false));
			if (t == null) throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
			return t;
		}
	}
}
