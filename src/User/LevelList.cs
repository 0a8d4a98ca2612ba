using System.Collections;
using System.Collections.Generic;

namespace User
{
    /// <summary>
    /// The levels of one region in order; their progress is kept in the user's Levels.
    /// </summary>
    public class LevelList : IEnumerable<LevelData>
    {
        private readonly List<LevelData> _levels;

        public LevelList(List<LevelData> levels)
        {
            _levels = levels;
        }

        public LevelData this[int index]
        {
            get { return _levels[index]; }
        }

        /// <summary>
        /// As Levels.TopLevel within the region: the last level once it is completed, else the
        /// last uncompleted level that follows a completed one, or the first level if it is not
        /// completed.
        /// </summary>
        public LevelData Top
        {
            get
            {
                LevelData last = _levels[_levels.Count - 1];
                if (last.IsCompleted)
                {
                    return last;
                }
                LevelData top = _levels[0].IsCompleted ? null : _levels[0];
                for (int i = 1; i < _levels.Count; i++)
                {
                    if (_levels[i - 1].IsCompleted && !_levels[i].IsCompleted)
                    {
                        top = _levels[i];
                    }
                }
                return top;
            }
        }

        public int GetCompletedCount()
        {
            int count = 0;
            foreach (LevelData level in _levels)
            {
                if (level.IsCompleted)
                {
                    count++;
                }
            }
            return count;
        }

        public IEnumerator<LevelData> GetEnumerator()
        {
            return _levels.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
