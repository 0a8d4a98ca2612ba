using System;
using System.Collections;
using System.Collections.Generic;

namespace Framework
{
    public class SaveObject : SaveValue, IEnumerable<KeyValuePair<string, SaveValue>>
    {
        public SaveValue this[string key]
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public SaveValue this[Enum key]
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public IEnumerator<KeyValuePair<string, SaveValue>> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
