using System;
using System.Collections;
using System.Collections.Generic;

namespace User
{
    public class RegionList : IEnumerable<RegionData>
    {
        public RegionData this[int index] { get { throw new NotImplementedException(); } }

        public RegionData Selected
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public LevelData SelectedLevel
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public RegionData Top { get { throw new NotImplementedException(); } }

        public IEnumerator<RegionData> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
