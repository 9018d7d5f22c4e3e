// Stand-in for Unity's AndroidJavaClass: no Java here; the static fields the game reads answer
// with the values of a fixed test device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        private static readonly Dictionary<string, object> StaticFields = new Dictionary<string, object>
        {
            { "android.os.Build$VERSION.RELEASE", "10" }
        };

        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object value;
            return StaticFields.TryGetValue(className + "." + fieldName, out value) ? (FieldType)value : default(FieldType);
        }

        public void Dispose()
        {
        }
    }
}
