// Stand-in for the Unity engine: marks a C# class as the stand-in for a Java class reached through AndroidJavaObject.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class JavaClassAttribute : Attribute
    {
        public string Name { get; private set; }

        public JavaClassAttribute(string name)
        {
            Name = name;
        }
    }
}
