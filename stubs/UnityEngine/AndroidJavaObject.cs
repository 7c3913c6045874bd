// Stand-in for the Unity engine: AndroidJavaObject, calling C# classes marked [JavaClass] in place of Java.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Class names resolve to C# types marked [JavaClass], whose public members are then called by
    /// reflection, where Unity goes through JNI to Java. An unknown class, method or field gives
    /// null or default here, while Unity throws an AndroidJavaException.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private static readonly object registryLock = new object();
        private static Dictionary<string, Type> registry;
        private static int scannedAssemblies;

        // Null for a placeholder (unknown class or null result).
        internal readonly Type javaType;
        internal readonly object instance;

        internal AndroidJavaObject(Type type, object instance)
        {
            javaType = type;
            this.instance = instance;
        }

        internal static Type FindJavaClass(string className)
        {
            if (className == null) return null;
            lock (registryLock)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                Type found;
                if (registry != null && (registry.TryGetValue(className, out found) || assemblies.Length == scannedAssemblies))
                    return found;
                registry = new Dictionary<string, Type>();
                scannedAssemblies = assemblies.Length;
                foreach (Assembly asm in assemblies)
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in types)
                    {
                        JavaClassAttribute attr = t.GetCustomAttribute<JavaClassAttribute>(false);
                        if (attr != null) registry[attr.Name] = t;
                    }
                }
                registry.TryGetValue(className, out found);
                return found;
            }
        }

        public void Call(string methodName, params object[] args) { CallMethod(methodName, false, args); }
        public T Call<T>(string methodName, params object[] args) { return ConvertResult<T>(CallMethod(methodName, false, args)); }
        public void CallStatic(string methodName, params object[] args) { CallMethod(methodName, true, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return ConvertResult<T>(CallMethod(methodName, true, args)); }
        public T GetStatic<T>(string fieldName) { return ConvertResult<T>(GetMember(fieldName, true)); }

        /// <summary>
        /// Frees nothing in this stub, unlike Unity, where Dispose releases the Java object
        /// reference.
        /// </summary>
        public void Dispose()
        {
        }

        private object CallMethod(string name, bool isStatic, object[] args)
        {
            if (javaType == null || (!isStatic && instance == null)) return null;
            args = Unwrap(args);
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in javaType.GetMethods(flags))
            {
                object[] converted;
                if (m.Name == name && TryConvertArgs(m.GetParameters(), args, out converted))
                    return Invoke(() => m.Invoke(isStatic ? null : instance, converted));
            }
            return null;
        }

        private object GetMember(string name, bool isStatic)
        {
            if (javaType == null || (!isStatic && instance == null)) return null;
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            object target = isStatic ? null : instance;
            FieldInfo f = javaType.GetField(name, flags);
            if (f != null) return f.GetValue(target);
            PropertyInfo p = javaType.GetProperty(name, flags);
            return p != null && p.CanRead ? Invoke(() => p.GetValue(target)) : null;
        }

        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // The called member's own exception is rethrown as it is, where Unity reports a
                // Java exception as an AndroidJavaException.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static object[] Unwrap(object[] args)
        {
            if (args == null) return new object[0];
            return args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();
        }

        private static bool TryConvertArgs(ParameterInfo[] ps, object[] args, out object[] converted)
        {
            converted = null;
            if (ps.Length != args.Length) return false;
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                if (!TryConvert(args[i], ps[i].ParameterType, out result[i])) return false;
            }
            converted = result;
            return true;
        }

        private static bool TryConvert(object value, Type type, out object converted)
        {
            converted = null;
            if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            if (type.IsInstanceOfType(value))
            {
                converted = value;
                return true;
            }
            try
            {
                converted = Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static T ConvertResult<T>(object value)
        {
            Type t = typeof(T);
            if (typeof(AndroidJavaObject).IsAssignableFrom(t))
            {
                if (value is T same) return same;
                object wrapped = t == typeof(AndroidJavaClass)
                    ? new AndroidJavaClass(null)
                    : new AndroidJavaObject(value == null ? null : value.GetType(), value);
                return wrapped is T w ? w : default(T);
            }
            if (value == null) return default(T);
            if (value is T v) return v;
            object converted;
            return TryConvert(value, t, out converted) ? (T)converted : default(T);
        }
    }
}
