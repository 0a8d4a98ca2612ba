/*
 * An ordered list node of a saved game. Items are enumerated in the order they were added, so a
 * saved JSON array keeps that order when written and read back.
 */
using System.Collections;
using System.Collections.Generic;

namespace Framework
{
    public class SaveArray : SaveValue, IEnumerable<SaveValue>
    {
        private readonly List<SaveValue> _values = new List<SaveValue>();

        public void Add(SaveValue value)
        {
            _values.Add(value);
        }

        public IEnumerator<SaveValue> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
