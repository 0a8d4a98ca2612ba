/*
 * Holds the user's amount of every InventoryItemData listed in InventoryData, exposed as a
 * read-only list in the data's order and by lookup from the data object. The constructor creates
 * one ItemType per listed item and seeds it from InitialItems. Every change of amount goes through
 * ItemType.Amount, which clamps it to 0..MaxQuantity and raises AmountChanged; the inventory
 * passes that on as ItemAmountChanged and, for items flagged Notify, tracks which ones went from
 * none to some. Add and CanAdd also accept item packs, which they expand into their entries. Save
 * and Load key each amount by the item's UniqueId.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Framework;
using UnityEngine;

namespace User
{
    public class Inventory : IList<Inventory.ItemType>, ISaveable
    {
        public event Action<ItemType, int> ItemAmountChanged;
        public event Action NotifyChanged;

        // Just for faster lookup
        private Dictionary<InventoryItemData, ItemType> _items;
        /// <summary>
        /// Items that should be flagged to the user. An item is added when a Notify item goes from
        /// 0 to a positive amount, or when it is read from a save, and removed only by ClearNotify.
        /// </summary>
        private HashSet<InventoryItemData> _notify;
        /// <summary>
        /// Defines which items exist and their order; Count, the int indexer, IndexOf and
        /// enumeration all go through _data.Items.
        /// </summary>
        private InventoryData _data;

        public Inventory(InventoryData data)
        {
            _data = data;
            _items = new Dictionary<InventoryItemData, ItemType>();
            _notify = new HashSet<InventoryItemData>();

            // Each listed item gets one entry. A duplicate in _data.Items makes Dictionary.Add
            // throw ArgumentException.
            foreach (var data_item in _data.Items)
            {
                var item = new ItemType(data_item);
                // The starting amount is set before AmountChanged is subscribed, so seeding raises
                // no events and marks nothing for notification. The setter still clamps it to
                // MaxQuantity.
                var initial = _data.InitialItems.Find(i => i.Item == item.Data);
                if (initial != null)
                {
                    item.Amount = initial.Amount;
                }
                _items.Add(data_item, item);
                // item is declared inside the loop, so each handler reports its own entry.
                item.AmountChanged += (oldAmount) =>
                {
                    // Example: a Notify item going from 0 to 2 is flagged; going from 2 to 3 is
                    // not. NotifyChanged fires whenever this condition holds, even if the item is
                    // already in the set.
                    if (item.Data.Notify && oldAmount == 0 && item.Amount > 0)
                    {
                        _notify.Add(item.Data);
                        if (NotifyChanged != null)
                        {
                            NotifyChanged();
                        }
                    }

                    if (ItemAmountChanged != null)
                    {
                        // Handlers get the entry and its old amount; the new amount is read from
                        // the entry itself.
                        ItemAmountChanged(item, oldAmount);
                    }
                };
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        [Serializable]
        public class InventoryData
        {
            [SerializeField]
            private List<InitialItem> _initialItems = null;

            [SerializeField]
            private List<InventoryItemData> _items = null;

            public List<InitialItem> InitialItems
            {
                get { return _initialItems; }
            }

            public List<InventoryItemData> Items
            {
                get { return _items; }
            }

            public IEnumerable<T> GetItems<T>() where T : InventoryItemData
            {
                return _items.OfType<T>();
            }

            /// <summary>
            /// Returns the first item with a matching UniqueId, or null if there is none; Load uses
            /// it to resolve saved keys.
            /// </summary>
            public InventoryItemData FindItem(string id)
            {
                return _items.Find(d => d.UniqueId == id);
            }

            [Serializable]
            public class InitialItem
            {
                [SerializeField]
                private InventoryItemData _item;

                [SerializeField]
                private int _amount;

                public InventoryItemData Item
                {
                    get { return _item; }
                }

                public int Amount
                {
                    get { return _amount; }
                }
            }
        }

        public class ItemType : ISaveable
        {
            public event Action<int> AmountChanged;

            private InventoryItemData _data;
            private int _amount;

            public ItemType(InventoryItemData data)
            {
                _data = data;
            }

            public InventoryItemData Data
            {
                get { return _data; }
            }

            public int Amount
            {
                get { return _amount; }
                set
                {
                    // Example: with MaxQuantity 10, setting 13 stores 10 and setting -2 stores 0.
                    // When the clamped value equals the current one, no event is raised.
                    var val = Mathf.Max(Mathf.Min(value, _data.MaxQuantity), 0);
                    if (_amount == val)
                    {
                        return;
                    }

                    var oldVal = _amount;
                    _amount = val;
                    if (AmountChanged != null)
                    {
                        AmountChanged(oldVal);
                    }
                }
            }

            public bool IsMaxedOut
            {
                get { return _amount >= _data.MaxQuantity; }
            }

            public bool CanAdd(int amount)
            {
                int exceeded;
                return CanAdd(amount, out exceeded);
            }

            public bool CanAdd(int amount, out int exceeded)
            {
                // Example: holding 7 with a maximum of 10, adding 5 gives exceeded 2 and returns
                // false. Adding 3 gives exceeded 0 and returns true.
                exceeded = Mathf.Max(_amount + amount - _data.MaxQuantity, 0);
                return exceeded == 0;
            }

            /// <summary>
            /// Clamps like the Amount setter but raises no AmountChanged, so no listener or notify
            /// tracking sees the change.
            /// </summary>
            public void SetAmount(int amount)
            {
                _amount = Mathf.Max(Mathf.Min(amount, _data.MaxQuantity), 0);
            }

            private enum SaveTag
            {
                Amount,
            }

            public SaveValue Save(SaveDocument document)
            {
                var saveObject = new SaveObject();
                saveObject[SaveTag.Amount] = Amount;
                return saveObject;
            }

            public void Load(SaveValue saveValue, SaveDocument document)
            {
                var saveObject = saveValue as SaveObject;
                if (saveObject == null)
                {
                    return;
                }

                // Writes the field directly: the loaded value is not clamped, and no event fires.
                _amount = (int)saveObject[SaveTag.Amount];
            }
        }

        /// <summary>
        /// Uses the dictionary indexer, so data not listed in InventoryData throws
        /// KeyNotFoundException.
        /// </summary>
        public ItemType this[InventoryItemData data]
        {
            get { return _items[data]; }
        }

        public IEnumerable<ItemType> GetItems<T>()
            where T : InventoryItemData
        {
            // Yields entries in the data list's order, filtered by data type.
            return _data.GetItems<T>()
                .Select(id => _items[id]);
        }

        public IEnumerable<T> GetItemsData<T>()
            where T : InventoryItemData
        {
            return _data.GetItems<T>();
        }

        public int GetItemsAmount<T>()
            where T : InventoryItemData
        {
            int amount = 0;
            foreach (var item in GetItems<T>())
            {
                amount += item.Amount;
            }

            return amount;
        }

        /// <summary>
        /// Returns -1 when the entry's data is not in the list.
        /// </summary>
        public int IndexOf(ItemType item)
        {
            return _data.Items.IndexOf(item.Data);
        }

        /// <summary>
        /// The inventory's set of entries is fixed at construction, so every member that would add,
        /// remove or replace entries throws; IsReadOnly reports this.
        /// </summary>
        public void Insert(int index, ItemType item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void Add(ItemType item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(ItemType item)
        {
            // This checks whether the entry object belongs to this inventory, and is true even at
            // amount 0. Contains(InventoryItemData) instead checks for an amount above zero.
            return _items.ContainsValue(item);
        }

        public void CopyTo(ItemType[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public bool Remove(ItemType item)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return _data.Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public ItemType this[int index]
        {
            get { return _items[_data.Items[index]]; }
            set { throw new NotSupportedException(); }
        }

        public IEnumerator<ItemType> GetEnumerator()
        {
            return _data.Items.Select(id => _items[id]).GetEnumerator();
        }

        public bool ContainsAny<T>()
            where T : InventoryItemData
        {
            // True if at least one item of type T has a positive amount.
            return _data.GetItems<T>().Any(data => Contains(data));
        }

        public bool Contains(InventoryItemData data)
        {
            return _items[data].Amount > 0;
        }

        public void Add(InventoryItemData data, int amount)
        {
            // Goes through the clamping setter, so any excess is silently dropped. Example:
            // holding 9 of a maximum of 10, adding 3 leaves 10 and raises one event with old
            // amount 9. Callers that must not lose items check CanAdd first.
            _items[data].Amount += amount;
        }

        public void Add(InventoryItemData data)
        {
            Add(data, 1);
        }

        public void Add(ItemData data)
        {
            Add(data, 1);
        }

        /// <summary>
        /// Inventory items are added directly. A pack adds each of its entries once per unit of
        /// amount. Any other ItemData is ignored.
        /// </summary>
        public void Add(ItemData data, int amount)
        {
            var inventoryData = data as InventoryItemData;
            if (inventoryData != null)
            {
                Add(inventoryData, amount);
                return;
            }

            var pack = data as ItemPackData;
            if (pack == null)
            {
                return;
            }

            // Runs exactly amount times; zero or negative adds nothing. Example: a pack of {A×2,
            // B×1} with amount 3 adds A three times and B three times, and each addition raises
            // its own event.
            while (amount-- > 0)
            {
                foreach (var item in pack.Items)
                {
                    Add(item.Item, item.Amount);
                }
            }
        }

        public bool CanAdd(InventoryItemData data, int amount)
        {
            return _items[data].CanAdd(amount);
        }

        public bool CanAdd(InventoryItemData data, int amount, out int exceeded)
        {
            return _items[data].CanAdd(amount, out exceeded);
        }

        public bool CanAdd(ItemData data)
        {
            return CanAdd(data, 1);
        }

        public bool CanAdd(ItemData data, out int exceeded)
        {
            return CanAdd(data, 1, out exceeded);
        }

        public bool CanAdd(ItemData data, int amount)
        {
            int dummy;
            return CanAdd(data, amount, out dummy);
        }

        public bool CanAdd(ItemData data, int amount, out int exceeded)
        {
            var inventoryData = data as InventoryItemData;
            if (inventoryData != null)
            {
                return CanAdd(inventoryData, amount, out exceeded);
            }

            var pack = data as ItemPackData;
            if (pack == null)
            {
                // Item types that are neither inventory items nor packs can never be added; they
                // report no excess.
                exceeded = 0;
                return false;
            }

            // Each entry is checked for all repeats at once. Example: a pack of 4 with max 10 and 4
            // held fails for quantity 2, as adding would yield 12.
            foreach (var item in pack.Items)
            {
                // Stops at the first entry that does not fit, so exceeded reports only that
                // entry's overflow.
                if (!CanAdd(item.Item, item.Amount * amount, out exceeded))
                {
                    return false;
                }
            }

            exceeded = 0;
            return true;
        }

        public void RemoveAll<T>()
            where T : InventoryItemData
        {
            foreach (T data in _data.GetItems<T>())
            {
                // Sets each amount of type T to zero through the setter, so an event fires only
                // for items that were above zero.
                _items[data].Amount = 0;
            }
        }

        public void Remove(InventoryItemData data)
        {
            Remove(data, 1);
        }

        public void Remove(InventoryItemData data, int amount)
        {
            // Clamped at zero: removing 5 from 2 leaves 0.
            _items[data].Amount -= amount;
        }

        public HashSet<InventoryItemData> Notify
        {
            // Returns the live set, so callers that change it change the inventory's notify state.
            get { return _notify; }
        }

        public IList<T> GetNotify<T>()
            where T : InventoryItemData
        {
            // Returns a copy, so the caller can iterate it while ClearNotify runs.
            return _notify.OfType<T>().ToList();
        }

        public void ClearNotify<T>()
            where T : InventoryItemData
        {
            // Clears T and its subclasses, the items GetNotify<T> returns.
            _notify.RemoveWhere(i => i is T);
        }

        private enum SaveTag
        {
            Items,
            Notify,
        }

        public SaveValue Save(SaveDocument document)
        {
            var saveObject = new SaveObject();
            var itemsSaveObject = new SaveObject();
            foreach (var item in _items)
            {
                // Amounts are keyed by UniqueId rather than by list position, so Load can match
                // them even if InventoryData is reordered.
                itemsSaveObject[item.Key.UniqueId] = item.Value.Save(document);
            }
            saveObject[SaveTag.Items] = itemsSaveObject;

            var notifySaveArray = new SaveArray();
            foreach (var item in _notify)
            {
                notifySaveArray.Add(item.UniqueId);
            }
            saveObject[SaveTag.Notify] = notifySaveArray;

            return saveObject;
        }

        public void Load(SaveValue saveValue, SaveDocument document)
        {
            var saveObject = saveValue as SaveObject;
            if (saveObject == null)
            {
                return;
            }

            var itemsSaveObject = saveObject[SaveTag.Items] as SaveObject;
            if (itemsSaveObject != null)
            {
                // Keys that match no listed item are skipped. Items missing from the save keep
                // their current amounts, which are the starting amounts when Load follows
                // construction.
                foreach (var id_value in itemsSaveObject)
                {
                    var data = _data.FindItem(id_value.Key);
                    ItemType item;
                    if (data != null && _items.TryGetValue(data, out item))
                    {
                        item.Load(id_value.Value, document);
                    }
                }
            }

            var notifySaveArray = saveObject[SaveTag.Notify] as SaveArray;
            if (notifySaveArray != null)
            {
                // Saved notify entries are added to the existing set without raising
                // NotifyChanged; ids that are no longer listed are dropped.
                foreach (string id in notifySaveArray)
                {
                    var data = _data.FindItem(id);
                    if (data != null)
                    {
                        _notify.Add(data);
                    }
                }
            }
        }
    }
}
