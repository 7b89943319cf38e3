/*
 * Keeps per-category caches of loaded items, where each keyed entry holds its data and a load
 * status, plus optional callbacks per action type. Callers fetch a typed cache by category,
 * register entries with Set, SetKey or Get, and mark them Complete or Failed as loads finish. They
 * then query the combined status to decide whether a batch is done. Entries start as Death, so any
 * key registered but never marked keeps the batch from counting as complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Util
{
    public class CacheManager : MonoBehaviour
    {
        /// <summary>
        /// Load state of one entry; an entry only returns to Death by being replaced after Clean.
        /// </summary>
        public enum Status
        {
            Complete,
            Failed,
            Death
        }

        public enum ActionType
        {
            Load_All,
            Load_Unit,
            Load_Failes,
            Set_All,
            Set_Unit,
            Set_Failes
        }

        /// <summary>
        /// Three categories are prebuilt, two with the same Cache&lt;int, Texture2D&gt; shape; the
        /// table stores them as object, so Get must cast back.
        /// </summary>
        private Dictionary<CommonEnum.Category, object> caches = new Dictionary<CommonEnum.Category, object>
        {
            {
                CommonEnum.Category.SceanLoad_Update,
                new Cache<CommonEnum.UpdateType, Arguments>()
            },
            {
                CommonEnum.Category.Thumbnail_Room,
                new Cache<int, Texture2D>()
            },
            {
                CommonEnum.Category.Thumbnail_Avatar,
                new Cache<int, Texture2D>()
            }
        };

        /// <summary>
        /// The indexer throws KeyNotFoundException for a category not in the table, and the as cast
        /// yields null when K or D differ from the stored cache's type arguments, e.g. asking
        /// Thumbnail_Room for Cache&lt;string, Texture2D&gt;.
        /// </summary>
        public Cache<K, D> Get<K, D>(CommonEnum.Category commonCategory) where D : UnityEngine.Object
        {
            return caches[commonCategory] as Cache<K, D>;
        }

        public class Cache<K, D> : UnityEngine.Object
        {
            private Dictionary<K, Data<D>> items = new Dictionary<K, Data<D>>();

            public Dictionary<ActionType, Action<Arguments>> actions = new Dictionary<ActionType, Action<Arguments>>();
            
            public bool IsAlive()
            {
                // True once any entry is Complete, even if others failed or are still Death.
                return (GetCompleteKeys().Count > 0);
            }

            public bool IsComplete()
            {
                // Every registered entry must be Complete: with key 1 Complete and key 2 only read
                // through Get (so still Death), IsAlive is true but IsComplete is false. An empty
                // cache is never complete.
                return (GetCompleteKeys().Count > 0)
                    && (GetFailedKeys().Count == 0)
                    && (GetDeathKeys().Count == 0);
            }

            public bool IsFailed()
            {
                return !(GetFailedKeys().Count == 0);
            }

            public List<K> GetCompleteKeys()
            {
                return GetStatusKeys(Status.Complete);
            }

            public List<K> GetFailedKeys()
            {
                return GetStatusKeys(Status.Failed);
            }

            public List<K> GetDeathKeys()
            {
                return GetStatusKeys(Status.Death);
            }

            public List<K> GetStatusKeys(Status status)
            {
                var keys = new List<K>();
                // Every entry is scanned on each call, so each status query is linear in the
                // number of keys.
                foreach (var keyValuePair in items.Keys)
                {
                    if (items[keyValuePair].IsStatus(status))
                    {
                        keys.Add(keyValuePair);
                    }
                }
                return keys;
            }

            public void Action(ActionType key, Arguments arguments = null)
            {
                // Missing or null callbacks are skipped silently, so calling Action before
                // SetAction does nothing.
                if (CheckAction(key))
                {
                    actions[key](arguments);
                }
            }

            public void SetAction(ActionType key, Action<Arguments> action)
            {
                actions[key] = action;
            }

            public bool CheckAction(ActionType key)
            {
                return actions.ContainsKey(key) && actions[key] != null;
            }

            public D Get(K key)
            {
                // Reading an unknown key registers it as an empty Death entry, which then blocks
                // IsComplete; Check probes without adding a key.
                if (!CheckKey(key))
                {
                    items[key] = new Data<D>();
                }

                return items[key].Get();
            }

            public void Set(K key, D date)
            {
                if (!CheckKey(key))
                {
                    items[key] = new Data<D>();
                }

                // Storing data leaves the status as it was; Complete or Failed has to be called
                // separately.
                items[key].Set(date);
            }

            public void SetKey(K key)
            {
                if (!CheckKey(key))
                {
                    items[key] = new Data<D>();
                }
            }

            public bool Check(K key)
            {
                // CheckKey runs first because CheckData indexes items directly and would throw for
                // an absent key.
                return CheckKey(key) && CheckData(key);
            }

            public bool CheckKey(K key)
            {
                return items.ContainsKey(key);
            }

            public bool CheckData(K key)
            {
                // True only when the stored value is a non-null D.
                return items[key].Get() is D && items[key].Get() != null;
            }

            public void Complete(K key)
            {
                // SetKey makes sure the entry exists, so a key can be marked even if no data was
                // ever set for it.
                SetKey(key);
                items[key].Complete();
            }

            public void Failed(K key)
            {
                SetKey(key);
                items[key].Failed();
            }

            public void Clean()
            {
                // Only the entries are dropped; callbacks in actions stay registered.
                items = new Dictionary<K, Data<D>>();
            }

            public class Data<T2> : UnityEngine.Object
            {
                private T2 date;

                private Status status = Status.Death;

                public bool IsStatus(Status status)
                {
                    return this.status == status;
                }

                public T2 Get()
                {
                    return date;
                }

                public void Set(T2 date)
                {
                    this.date = date;
                }

                public void Complete()
                {
                    status = Status.Complete;
                }

                public void Failed()
                {
                    status = Status.Failed;
                }
            }
        }
    }
}
