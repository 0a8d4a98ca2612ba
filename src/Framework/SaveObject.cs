/*
 * A keyed node of a saved game. It maps names to child SaveValue nodes, taking either a string or
 * an enum member as the key. Enumerating it yields the pairs that SaveDocument writes out as one
 * JSON object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Framework
{
    public class SaveObject : SaveValue, IEnumerable<KeyValuePair<string, SaveValue>>
    {
        private readonly Dictionary<string, SaveValue> _values = new Dictionary<string, SaveValue>();

        /// <summary>
        /// A missing key reads as null.
        /// </summary>
        public SaveValue this[string key]
        {
            get
            {
                SaveValue value;
                return _values.TryGetValue(key, out value) ? value : null;
            }
            // Setting a key again replaces its value. A null value is kept and written as JSON
            // null.
            set { _values[key] = value; }
        }

        public SaveValue this[Enum key]
        {
            // Enum keys are stored under the member's name, so an enum member and the string of
            // its name reach the same entry.
            get { return this[key.ToString()]; }
            set { this[key.ToString()] = value; }
        }

        public IEnumerator<KeyValuePair<string, SaveValue>> GetEnumerator()
        {
            // Pairs come out in the dictionary's order.
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
