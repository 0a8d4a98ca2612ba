/*
 * Base of every save node. The nested Primitive class holds a single boxed value, made implicitly
 * from int, bool or string, or through Of for doubles read from JSON. The explicit casts read that
 * value back through Convert.
 */
using System;

namespace Framework
{
    /// <summary>
    /// A node of a saved game: an object, an array or a single int, bool or string.
    /// </summary>
    public abstract class SaveValue
    {
        private class Primitive : SaveValue
        {
            /// <summary>
            /// A boxed int, bool or string, or a double read back from JSON.
            /// </summary>
            public readonly object Value;

            public Primitive(object value)
            {
                Value = value;
            }
        }

        /// <summary>
        /// Internal, so outside the assembly only the int, bool and string conversions create
        /// primitives.
        /// </summary>
        internal static SaveValue Of(object value)
        {
            return new Primitive(value);
        }

        internal object Raw
        {
            // Only valid on a primitive; on a SaveObject or SaveArray the cast throws
            // InvalidCastException.
            get { return ((Primitive)this).Value; }
        }

        public static implicit operator SaveValue(int value)
        {
            return new Primitive(value);
        }

        public static implicit operator SaveValue(bool value)
        {
            return new Primitive(value);
        }

        public static implicit operator SaveValue(string value)
        {
            return new Primitive(value);
        }

        public static explicit operator int(SaveValue value)
        {
            // Convert turns a double 3.0 read from JSON back into 3, and parses a numeric string
            // such as "12".
            return Convert.ToInt32(value.Raw);
        }

        public static explicit operator bool(SaveValue value)
        {
            // Accepts a stored bool, or a string that Convert can parse as true or false.
            return Convert.ToBoolean(value.Raw);
        }

        public static explicit operator string(SaveValue value)
        {
            return Convert.ToString(value.Raw);
        }
    }
}
