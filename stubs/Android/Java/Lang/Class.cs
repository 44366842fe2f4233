// Stand-in for Mono.Android's Java.Lang.Class: the class of a managed Android type.
using System;

namespace Java.Lang
{
    public class Class
    {
        public Type Type { get; }
        public string Name => Type.FullName;

        protected Class(Type type)
        {
            Type = type;
        }

        public static Class FromType(Type type) => new Class(type);
    }
}
