/*
 * Wraps a List<T> behind one System.Threading.Mutex so several threads can add, remove, search and
 * pop items. Most methods take the mutex themselves; those with a bAskLock or askLock flag can
 * skip it when the caller already holds it. Lock hands out the inner list itself until Unlock is
 * called. Because a Mutex belongs to the thread that acquired it, each WaitOne and its
 * ReleaseMutex must happen on the same thread. All, Clear, FindAll and ConvertAll return new
 * lists, so later changes to this list do not show in them.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GarleRen
{
	public class ThreadSafeList<T>
    {
        /// <summary>
        /// Returns default(T) on an empty list, so for reference types null means empty, which
        /// JobHandler relies on. A stored default value cannot be told apart from no item.
        /// </summary>
        public T PopFirst()
        {
            T first = default(T);
            {
                m_mutex.WaitOne();
                if (m_list.Count > 0)
                {
                    first = m_list[0];
                    m_list.RemoveAt(0);
                }
                m_mutex.ReleaseMutex();
            }
            return first;
        }

        List<T> m_list;
        public List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter, bool bAskLock = true)
        {
            List<TOutput> res = new List<TOutput>();
            if (bAskLock)
            {
                m_mutex.WaitOne();
            }
            res = m_list.ConvertAll<TOutput>(converter);
            if (bAskLock)
            {
                m_mutex.ReleaseMutex();
            }
            return res;
        }

        /// <summary>
        /// Created unowned by both constructors and guards m_list in every member. A Mutex can be
        /// re-entered by the thread that owns it, and each entry needs its own ReleaseMutex.
        /// </summary>
        System.Threading.Mutex m_mutex;

        public void AddRange(IEnumerable<T> collection, bool bAskLock = true)
        {
            if (bAskLock)
            {
                m_mutex.WaitOne();
            }
            m_list.AddRange(collection);
            if (bAskLock)
            {
                m_mutex.ReleaseMutex();
            }
        }

        public List<T> FindAll(Predicate<T> match, bool bAskLock = true)
        {
            List<T> res = new List<T>();
            if (bAskLock)
            {
                m_mutex.WaitOne();
            }
            res = m_list.FindAll(match);
            if (bAskLock)
            {
                m_mutex.ReleaseMutex();
            }
            return res;
        }

        public int RemoveAll(Predicate<T> match, bool bAskLock = true)
        {
            int res = 0;
            if (bAskLock)
            {
                m_mutex.WaitOne();
            }
            // Returns how many items matched and were removed, with the check and the removal done
            // under one lock.
            res = m_list.RemoveAll(match);
            if (bAskLock)
            {
                m_mutex.ReleaseMutex();
            }
            return res;
        }

        public List<T> All()
        {
            List<T> val = new List<T>();
            m_mutex.WaitOne();
            val.AddRange(m_list);
            m_mutex.ReleaseMutex();
            return val;
        }

        /// <summary>
        /// Serialization runs under the lock using Newtonsoft.Json, so items are read consistently
        /// but other threads wait for the whole serialization.
        /// </summary>
        public string ToJson(bool indent = true)
        {
            m_mutex.WaitOne();
            string res = JsonConvert.SerializeObject(m_list, indent ? Formatting.Indented : Formatting.None);
            m_mutex.ReleaseMutex();
            return res;
        }

        public int Count
        {
            get
            {
                // The count is a snapshot that another thread may change as soon as the mutex is
                // released.
                int iCount = 0;
                m_mutex.WaitOne();
                iCount = m_list.Count;
                m_mutex.ReleaseMutex();
                return iCount;
            }
        }

        //Construct/copy ThreadSafeList from IEnumerable
        public ThreadSafeList(IEnumerable<T> list)
        {
            m_mutex = new System.Threading.Mutex();
            m_list = new List<T>(list);

        }
        public ThreadSafeList()
        {
            m_mutex = new System.Threading.Mutex();
            m_list = new List<T>();
        }

        public bool Exists(Predicate<T> match, bool askLock = true)
        {
            bool bExists = false;
            if (askLock)
            {
                m_mutex.WaitOne();
            }
            bExists = m_list.Exists(match);
            if (askLock)
            {
                m_mutex.ReleaseMutex();
            }
            return bExists;
        }

        public T LastOrDefault(Func<T, bool> match = null, bool askLock = true)
        {
            T res = default(T);
            if (askLock)
            {
                m_mutex.WaitOne();
            }
            // With no predicate, the last item is returned; either way default(T) results when
            // nothing matches or the list is empty.
            if (match != null)
            {
                res = m_list.LastOrDefault(match);
            }
            else
            {
                res = m_list.LastOrDefault();
            }
            if (askLock)
            {
                m_mutex.ReleaseMutex();
            }
            return res;
        }

        public T FirstOrDefault(Func<T, bool> match = null, bool askLock = true)
        {
            T res = default(T);
            if (askLock)
            {
                m_mutex.WaitOne();
            }
            if (match != null)
            {
                res = m_list.FirstOrDefault(match);
            }
            else
            {
                res = m_list.FirstOrDefault();
            }
            if (askLock)
            {
                m_mutex.ReleaseMutex();
            }
            return res;
        }

        public bool Contains(T _obj, bool askLock = true)
        {
            bool bContains = false;
            if (askLock)
            {
                m_mutex.WaitOne();
            }
            bContains = m_list.Contains(_obj);
            if (askLock)
            {
                m_mutex.ReleaseMutex();
            }
            return bContains;
        }

        public void AddDistinct(T _obj, bool askLock = true)
        {
            if (askLock)
            {
                m_mutex.WaitOne();
            }
            // Duplicates are judged by T's default equality. The check and the add share one lock,
            // so two threads cannot both add the same item.
            if (!m_list.Contains(_obj))
            {
                m_list.Add(_obj);
            }
            if (askLock)
            {
                m_mutex.ReleaseMutex();
            }
        }

        public void Add(T _obj, bool askLock = true)
        {
            if (askLock)
            {
                m_mutex.WaitOne();
            }
            m_list.Add(_obj);
            if (askLock)
            {
                m_mutex.ReleaseMutex();
            }
        }

        public void AddFirst(T _obj, bool askLock = true)
        {
            if (askLock)
            {
                m_mutex.WaitOne();
            }
            if (m_list.Count == 0)
            {
                m_list.Add(_obj);
            }
            else
            {
                // A new list instance replaces m_list here, so a list reference obtained earlier
                // from Lock no longer sees further changes.
                m_list = new List<T> { _obj }.Concat(m_list).ToList();
            }
            if (askLock)
            {
                m_mutex.ReleaseMutex();
            }
        }

        public void Remove(T _obj)
        {
            m_mutex.WaitOne();
            m_list.Remove(_obj);
            m_mutex.ReleaseMutex();
        }

        public void RemoveAt(int _idx)
        {
            m_mutex.WaitOne();
            m_list.RemoveAt(_idx);
            m_mutex.ReleaseMutex();
        }

        public List<T> Clear()
        {
            m_mutex.WaitOne();
            // The items are copied out before clearing, so the caller receives everything that was
            // removed.
            List<T> output = m_list.ConvertAll<T>(o => o);
            m_list.Clear();
            m_mutex.ReleaseMutex();
            return output;
        }

        public List<T> Lock()
        {
            m_mutex.WaitOne();
            // The mutex stays held after this returns; the caller must call Unlock on this same
            // thread once done with the list.
            return m_list;
        }

        public void Unlock()
        {
            m_mutex.ReleaseMutex();
        }

        public void ForEach(Action<T> action)
        {
            m_mutex.WaitOne();
            // The action runs while the lock is held, so a slow action blocks every other user of
            // the list.
            m_list.ForEach(action);
            m_mutex.ReleaseMutex();
        }
    }
}
