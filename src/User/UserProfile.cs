/*
 * Owns the player's state: inventory, levels and regions built from the given data, plus coins,
 * totals, earned-star bits and unlocked region numbers. Save writes it all into one SaveObject
 * keyed by SaveTag. Load reads it back into an already constructed profile, so the constructor's
 * starting values stay wherever the save holds nothing matching.
 */
using System.Collections.Generic;
using Framework;

namespace User
{
    /// <summary>
    /// The player: coins, airplanes, level progress, unlocked regions and totals, saved as one
    /// object.
    /// </summary>
    public class UserProfile : ISaveable
    {
        private readonly RegionList _regions;
        private readonly Inventory _inventory;
        private readonly Levels _levels;
        // Stars ever earned per level id, one bit per star; they pay once and stay earned.
        private readonly Dictionary<string, int> _earnedStars = new Dictionary<string, int>();
        /// <summary>
        /// Holds region numbers; since it is a set, unlocking a region twice changes nothing.
        /// </summary>
        private readonly HashSet<int> _unlockedRegions = new HashSet<int>();
        private AirplaneData _selectedAirplane;

        public UserProfile(Inventory.InventoryData inventory, Levels.LevelsData levels, List<RegionData> regions,
            AirplaneData initialAirplane, int initialSoftCurrency)
        {
            _inventory = new Inventory(inventory);
            _levels = new Levels(levels);
            _regions = new RegionList(regions);
            _selectedAirplane = initialAirplane;
            SoftCurrency = initialSoftCurrency;
        }

        public RegionList Regions
        {
            get { return _regions; }
        }

        public Inventory Inventory
        {
            get { return _inventory; }
        }

        public Levels Levels
        {
            get { return _levels; }
        }

        public AirplaneData SelectedAirplane
        {
            get { return _selectedAirplane; }
            set { _selectedAirplane = value; }
        }

        public int SoftCurrency { get; set; }

        public int TotalLoons { get; set; }

        public float TotalFlightTime { get; set; }

        public bool Buyer { get; set; }

        /// <summary>
        /// Sums each level's own Stars count, which is kept apart from the earned-star bits below.
        /// </summary>
        public int TotalStars()
        {
            int stars = 0;
            foreach (Levels.Level level in _levels)
            {
                stars += level.Stars;
            }
            return stars;
        }

        public bool IsStarEarned(LevelData level, int starIndex)
        {
            int earned;
            // A level with no entry has no stars; otherwise bit starIndex is tested. For example,
            // 5 (binary 101) means stars 0 and 2 are earned and star 1 is not.
            return _earnedStars.TryGetValue(level.UniqueId, out earned) && (earned & (1 << starIndex)) != 0;
        }

        public void EarnStar(LevelData level, int starIndex)
        {
            int earned;
            // A missing entry leaves earned at 0, so the first star creates it: 0 | 1 << 2 gives
            // 4, and a later star 0 gives 5. Earning a star again changes nothing.
            _earnedStars.TryGetValue(level.UniqueId, out earned);
            _earnedStars[level.UniqueId] = earned | (1 << starIndex);
        }

        public bool IsRegionUnlocked(RegionData region)
        {
            return _unlockedRegions.Contains(region.Number);
        }

        public void UnlockRegion(RegionData region)
        {
            _unlockedRegions.Add(region.Number);
        }

        private enum SaveTag
        {
            SoftCurrency,
            Inventory,
            Levels,
            EarnedStars,
            UnlockedRegions,
            SelectedAirplane,
            SelectedLevel,
            TotalLoons,
            TotalFlightTime,
            Buyer,
        }

        public SaveValue Save(SaveDocument document)
        {
            SaveObject saveObject = new SaveObject();
            saveObject[SaveTag.SoftCurrency] = SoftCurrency;
            saveObject[SaveTag.Inventory] = _inventory.Save(document);
            saveObject[SaveTag.Levels] = _levels.Save(document);
            SaveObject stars = new SaveObject();
            foreach (KeyValuePair<string, int> entry in _earnedStars)
            {
                stars[entry.Key] = entry.Value;
            }
            saveObject[SaveTag.EarnedStars] = stars;
            SaveArray regions = new SaveArray();
            foreach (int number in _unlockedRegions)
            {
                regions.Add(number);
            }
            saveObject[SaveTag.UnlockedRegions] = regions;
            // Save needs a selected airplane and a selected level, since it reads their ids with
            // no null check.
            saveObject[SaveTag.SelectedAirplane] = _selectedAirplane.UniqueId;
            saveObject[SaveTag.SelectedLevel] = _regions.SelectedLevel.UniqueId;
            saveObject[SaveTag.TotalLoons] = TotalLoons;
            // Flight time is stored in whole units, so 12.9 saves as 12 and loads back as 12.
            saveObject[SaveTag.TotalFlightTime] = (int)TotalFlightTime;
            saveObject[SaveTag.Buyer] = Buyer;
            return saveObject;
        }

        public void Load(SaveValue saveValue, SaveDocument document)
        {
            SaveObject saveObject = saveValue as SaveObject;
            // Anything but a SaveObject leaves the profile as constructed.
            if (saveObject == null)
            {
                return;
            }
            SoftCurrency = (int)saveObject[SaveTag.SoftCurrency];
            _inventory.Load(saveObject[SaveTag.Inventory], document);
            _levels.Load(saveObject[SaveTag.Levels], document);
            // Stars and regions are merged into what the profile already holds and are never
            // cleared first.
            foreach (KeyValuePair<string, SaveValue> entry in (SaveObject)saveObject[SaveTag.EarnedStars])
            {
                _earnedStars[entry.Key] = (int)entry.Value;
            }
            foreach (SaveValue number in (SaveArray)saveObject[SaveTag.UnlockedRegions])
            {
                _unlockedRegions.Add((int)number);
            }
            // The saved airplane is restored only if the just-loaded inventory has an item with
            // its id; otherwise the current selection stays.
            foreach (AirplaneData airplane in _inventory.GetItemsData<AirplaneData>())
            {
                if (airplane.UniqueId == (string)saveObject[SaveTag.SelectedAirplane])
                {
                    _selectedAirplane = airplane;
                }
            }
            // The selected level follows the same rule and is matched among the levels loaded
            // above, so Levels must be loaded before this loop.
            foreach (Levels.Level level in _levels)
            {
                if (level.Data.UniqueId == (string)saveObject[SaveTag.SelectedLevel])
                {
                    _regions.SelectedLevel = level.Data;
                }
            }
            TotalLoons = (int)saveObject[SaveTag.TotalLoons];
            TotalFlightTime = (int)saveObject[SaveTag.TotalFlightTime];
            Buyer = (bool)saveObject[SaveTag.Buyer];
        }
    }
}
