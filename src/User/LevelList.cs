using System;
using System.Collections;
using System.Collections.Generic;

namespace User
{
    public class LevelList : IEnumerable<LevelData>
    {
        public LevelData this[int index] { get { throw new NotImplementedException(); } }

        public LevelData Top { get { throw new NotImplementedException(); } }

        public int GetCompletedCount()
        {
            throw new NotImplementedException();
        }

        public IEnumerator<LevelData> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
