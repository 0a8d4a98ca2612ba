/*
 * Tracks completion and stars for every LevelData in LevelsData, exposed as a read-only list in
 * the data's order and by lookup from the data object. Level.Win records the result and raises
 * Completed (the first time only) and Won (every time); Levels passes both on with the level
 * attached. UnlockedLevels and TopLevel work out the user's progress from the list order and the
 * completion flags. Save and Load key each level's state by UniqueId.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace User
{
    public class Levels : IList<Levels.Level>, ISaveable
    {
        public event Action<Level> LevelCompleted;
        public event Action<Level> LevelWon;

        // Just for faster lookup
        private Dictionary<LevelData, Level> _levels;
        private LevelsData _data;

        public Levels(LevelsData data)
        {
            _data = data;
            _levels = new Dictionary<LevelData, Level>();

            foreach (var data_level in _data.Levels)
            {
                var level = new Level(data_level);
                // level is declared inside the loop, so each handler reports its own level.
                level.Completed += () =>
                {
                    if (LevelCompleted != null)
                    {
                        LevelCompleted(level);
                    }
                };
                level.Won += () =>
                {
                    if (LevelWon != null)
                    {
                        LevelWon(level);
                    }
                };
                // A duplicate LevelData in the list makes Dictionary.Add throw ArgumentException.
                _levels.Add(data_level, level);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        [Serializable]
        public class LevelsData
        {
            [UnityEngine.SerializeField]
            private List<LevelData> _levels = null;

            public List<LevelData> Levels
            {
                get { return _levels; }
            }

            public LevelData FindLevel(string id)
            {
                // Returns the first level with a matching UniqueId, or null if there is none.
                return _levels.Find(d => d.UniqueId == id);
            }
        }

        public class Level : ISaveable
        {
            public event Action Completed;
            public event Action Won;

            private LevelData _data;

            public Level(LevelData data)
            {
                _data = data;
            }

            public LevelData Data
            {
                get { return _data; }
            }

            public T GetData<T>() where T : LevelData
            {
                return _data as T;
            }

            /// <summary>
            /// Only Win and Load change this, and nothing resets it to false except loading a saved
            /// false.
            /// </summary>
            public bool IsCompleted
            {
                get; private set;
            }

            public int Stars
            {
                get; private set;
            }

            public void Win()
            {
                Win(3);
            }

            /// <summary>
            /// State is updated before the events fire, so handlers see the new values. Stars is
            /// overwritten even with a lower score: winning with 3 and then with 1 leaves 1, fires
            /// Completed once and fires Won twice.
            /// </summary>
            public void Win(int stars)
            {
                var wasCompleted = IsCompleted;
                IsCompleted = true;
                Stars = stars;
                if (!wasCompleted && Completed != null)
                {
                    Completed();
                }
                if (Won != null)
                {
                    Won();
                }
            }

            private enum SaveTag
            {
                Completed,
                Stars,
            }

            public SaveValue Save(SaveDocument document)
            {
                var saveObject = new SaveObject();
                saveObject[SaveTag.Completed] = IsCompleted;
                saveObject[SaveTag.Stars] = Stars;
                return saveObject;
            }

            public void Load(SaveValue saveValue, SaveDocument document)
            {
                var saveObject = saveValue as SaveObject;
                if (saveObject == null)
                {
                    return;
                }
                // Restores both values without raising Completed or Won.
                Stars = (int)saveObject[SaveTag.Stars];
                IsCompleted = (bool)saveObject[SaveTag.Completed];
            }
        }

        /// <summary>
        /// Unlike the int indexer and the Inventory lookup, this returns null for unknown data
        /// instead of throwing.
        /// </summary>
        public Level this[LevelData data]
        {
            get
            {
                if (!_levels.ContainsKey(data))
                {
                    return null;
                }
                return _levels[data];
            }
        }

        public int IndexOf(Level level)
        {
            return _data.Levels.IndexOf(level.Data);
        }

        public void Insert(int index, Level item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void Add(Level item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(Level item)
        {
            return _levels.ContainsValue(item);
        }

        public void CopyTo(Level[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public bool Remove(Level item)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return _data.Levels.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public Level this[int index]
        {
            get { return _levels[_data.Levels[index]]; }
            set { throw new NotSupportedException(); }
        }

        public IEnumerator<Level> GetEnumerator()
        {
            return _data.Levels.Select(ld => _levels[ld]).GetEnumerator();
        }

        /// <summary>
        /// A level is unlocked when it is not completed and is either first in the list or follows
        /// a completed level. Example: with A and C completed and B and D not, it yields B and D.
        /// It reads index 0, so enumerating it needs at least one level.
        /// </summary>
        public IEnumerable<Level> UnlockedLevels
        {
            get
            {
                var firstLevel = _levels[_data.Levels[0]];
                if (!firstLevel.IsCompleted)
                {
                    yield return firstLevel;
                }

                for (int i = 0; i < _data.Levels.Count - 1; ++i)
                {
                    var level = _levels[_data.Levels[i]];
                    var nextLevel = _levels[_data.Levels[i + 1]];

                    if (level.IsCompleted && !nextLevel.IsCompleted)
                    {
                        yield return nextLevel;
                    }
                }
            }
        }

        public bool IsAllLevelsCompleted
        {
            // All returns true for an empty collection, so with no levels this is true.
            get { return _levels.Values.All(l => l.IsCompleted); }
        }

        /// <summary>
        /// Returns the last level if it is completed, otherwise the unlocked level furthest down
        /// the list. Last throws InvalidOperationException when there are no levels.
        /// </summary>
        public Level TopLevel
        {
            get
            {
                var lastLevel = _levels[_data.Levels.Last()];
                if (lastLevel.IsCompleted)
                {
                    return lastLevel;
                }
                return UnlockedLevels.LastOrDefault();
            }
        }

        public SaveValue Save(SaveDocument document)
        {
            var saveObject = new SaveObject();
            foreach (var item in _levels)
            {
                // Each level's state is keyed by UniqueId, so saves still match if LevelsData is
                // reordered.
                saveObject[item.Key.UniqueId] = item.Value.Save(document);
            }
            return saveObject;
        }

        public void Load(SaveValue saveValue, SaveDocument document)
        {
            var saveObject = saveValue as SaveObject;
            if (saveObject == null)
            {
                return;
            }

            // Unknown ids are skipped, and levels missing from the save keep their current state.
            foreach (var id_value in saveObject)
            {
                var data = _data.FindLevel(id_value.Key);
                Level level;
                if (data != null && _levels.TryGetValue(data, out level))
                {
                    level.Load(id_value.Value, document);
                }
            }
        }
    }
}
