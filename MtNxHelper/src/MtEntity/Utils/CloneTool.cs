using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MtEntity.Utils
{
    /// <summary>
    /// Deep copies of plain objects, made by reflection so that any class can be copied, marked
    /// for serialization or not.
    /// </summary>
    public static class CloneTool
    {
        private static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Returns a deep copy: nested objects, lists and arrays are copied too, strings and
        /// delegates are shared, and an object met twice is copied once.
        /// </summary>
        public static T ToClone<T>(this T source)
        {
            return (T)Copy(source, new Dictionary<object, object>(new ReferenceComparer()));
        }

        private static object Copy(object source, Dictionary<object, object> copies)
        {
            if (source == null)
            {
                return null;
            }
            Type type = source.GetType();
            if (IsShared(type))
            {
                return source;
            }
            if (copies.TryGetValue(source, out object done))
            {
                return done;
            }
            if (type.IsArray)
            {
                Array array = (Array)((Array)source).Clone();
                copies[source] = array;
                if (array.Rank == 1 && !IsShared(type.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Copy(array.GetValue(i), copies), i);
                    }
                }
                return array;
            }
            object copy = memberwiseClone.Invoke(source, null);
            copies[source] = copy;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsShared(field.FieldType))
                    {
                        field.SetValue(copy, Copy(field.GetValue(source), copies));
                    }
                }
            }
            return copy;
        }

        /// <summary>
        /// Values that are copied by assignment or that must not be copied at all.
        /// </summary>
        private static bool IsShared(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type.IsPointer || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || typeof(Delegate).IsAssignableFrom(type) || typeof(MemberInfo).IsAssignableFrom(type);
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
