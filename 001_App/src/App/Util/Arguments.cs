/*
 * Bag of values for ActionEvent callbacks: one untyped item plus a keyed dictionary, each read
 * back by casting to the type the caller asks for.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Util
{
    public class Arguments : Object
    {
        bool isInit = false;
        public object item = null;
        public Dictionary<object, object> items = new Dictionary<object, object>();

        public Arguments()
        {
            isInit = true;
        }

        public bool IsInit()
        {
            return isInit;
        }

        public D Get<D>()
        {
            return (D)item;
        }
        public D Get<K, D>(K key)
        {
            // A missing key throws KeyNotFoundException, and a stored value of another type throws
            // InvalidCastException.
            return (D)items[key];
        }

        public void Set<D>(D date)
        {
            item = date;
        }
        public void Set<K, D>(K key, D date)
        {
            items[key] = date;
        }
    }
}
