// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject): static
// calls and fields are routed by Java class name to the Android stand-ins in stubs/Android.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>
        {
            ["com.unity3d.player.UnityPlayer"] = typeof(Android.UnityPlayer),
            ["com.dornetro.unity.dornetroUnityPlugin2.dornetroUnityPlugin2Controller"] = typeof(Android.DornetroUnityPlugin2Controller),
            ["net.nend.unity.plugin.NendPlugin"] = typeof(Android.NendPlugin),
        };

        public readonly string className;
        readonly Type type;

        /// <summary>
        /// The arguments are ignored and an unknown class fails only when first used, unlike Unity,
        /// which passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            javaClasses.TryGetValue(className, out type);
        }

        Type JavaClass()
        {
            if (type == null) throw new UnityException("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return (ReturnType)Invoke(methodName, args); }

        public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)Field(fieldName).GetValue(null); }

        public void SetStatic<FieldType>(string fieldName, FieldType val) { Field(fieldName).SetValue(null, val); }

        object Invoke(string methodName, object[] args)
        {
            // Takes the first static method with that name and argument count, not checking
            // argument types.
            var m = JavaClass().GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new UnityException("java.lang.NoSuchMethodError: " + className + "." + methodName);
            try { return m.Invoke(null, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        FieldInfo Field(string fieldName)
        {
            return JavaClass().GetField(fieldName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new UnityException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }
}
