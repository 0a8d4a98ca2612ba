using System.Collections;
using System.Collections.Generic;

namespace User
{
    /// <summary>
    /// The regions in order, numbered from 0, and the region and level the player has selected.
    /// </summary>
    public class RegionList : IEnumerable<RegionData>
    {
        private readonly List<RegionData> _regions;

        public RegionList(List<RegionData> regions)
        {
            _regions = regions;
            for (int i = 0; i < _regions.Count; i++)
            {
                _regions[i].Init(i);
            }
            Selected = _regions[0];
        }

        public RegionData this[int index]
        {
            get { return _regions[index]; }
        }

        public RegionData Selected { get; set; }

        /// <summary>
        /// The selected region's selected level; setting it also selects the level's region.
        /// </summary>
        public LevelData SelectedLevel
        {
            get { return Selected.SelectedLevel; }
            set
            {
                Selected = value.Region;
                Selected.SelectedLevel = value;
            }
        }

        /// <summary>
        /// The highest unlocked region that is not hidden.
        /// </summary>
        public RegionData Top
        {
            get
            {
                RegionData top = _regions[0];
                foreach (RegionData region in _regions)
                {
                    if (region.IsUnlocked && !region.Hidden)
                    {
                        top = region;
                    }
                }
                return top;
            }
        }

        public IEnumerator<RegionData> GetEnumerator()
        {
            return _regions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
