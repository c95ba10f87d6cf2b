// Stand-in for the engine's Android bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject): a Java
// class name maps to a C# class of the stand-in phone (StandIn.Phone) whose members are called by name.
using System;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type type;
        internal readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = Phone.JavaClass(className);
            instance = Activator.CreateInstance(type, args.Select(Unwrap).ToArray());
        }

        internal AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }

        public void Call(string methodName, params object[] args) => Invoke(instance, methodName, args);
        public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(instance, methodName, args));
        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(null, methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            var field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new MissingFieldException($"java.lang.NoSuchFieldError: {type.Name}.{fieldName}");
            return Wrap<T>(field.GetValue(null));
        }

        object Invoke(object target, string methodName, object[] args)
        {
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Matches on name and argument count only and throws MissingMethodException; Unity
            // matches the signature built from the argument types and throws AndroidJavaException.
            var method = type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new MissingMethodException($"java.lang.NoSuchMethodError: {type.Name}.{methodName}");
            try { return method.Invoke(target, args.Select(Unwrap).ToArray()); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static object Unwrap(object arg) => arg is AndroidJavaObject o ? o.instance : arg;

        static T Wrap<T>(object value) =>
            typeof(T) == typeof(AndroidJavaObject) && value != null ? (T)(object)new AndroidJavaObject(value.GetType(), value) : (T)value;

        /// <summary>
        /// An empty body in this stub; Unity's Dispose releases the reference to the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Phone.JavaClass(className), null) { }
    }
}
