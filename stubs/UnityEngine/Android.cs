// Stand-in for the Android device behind the engine's Java bridge: every object and call is logged
// and answers the default (false, 0, null): nothing installed, not activated, unpaid.
using System;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return default(ReturnType);
        }

        /// <summary>A static object field gives a device object of its own; other fields their default.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(_className + "." + fieldName);
            return default(FieldType);
        }

        private void Log(string methodName, object[] args)
        {
            var text = string.Join(", ", args.Select(a => a is Array ? string.Join(" ", ((Array)a).Cast<object>()) : Convert.ToString(a)));
            EngineHost.Write("Android: " + _className + "." + methodName + "(" + text + ")");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
