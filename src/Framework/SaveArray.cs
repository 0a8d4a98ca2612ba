using System;
using System.Collections;
using System.Collections.Generic;

namespace Framework
{
    public class SaveArray : SaveValue, IEnumerable<SaveValue>
    {
        public void Add(SaveValue value)
        {
            throw new NotImplementedException();
        }

        public IEnumerator<SaveValue> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
