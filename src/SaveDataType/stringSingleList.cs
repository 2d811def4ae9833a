/*
 * Keeps an ordered list of distinct strings in memory and persists it through MD5Prefs under one
 * key as the items joined by '*'. addItem and RemoveItem save only when membership actually
 * changes, and each save rewrites the whole string; load replaces the list with the stored items,
 * and delete empties both memory and storage.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace SaveDataType
{
    /// <summary>
    /// ex) stringSingleList list = new stringSingleList("list");
    /// </summary>
    public class stringSingleList
    {
        private List<string> _data;
        private string _key = string.Empty;

        public stringSingleList( string key )
        {
            _key = key;
            _data = new List<string>();
        }

        public void addItem( string item )
        {
            // Duplicates are ignored without saving, so addItem never puts the same item in twice.
            if(ContainsItem(item) == false)
            {
                _data.Add(item);
                saveList();
            }
        }

        public void RemoveItem(string item)
        {
            if( ContainsItem(item) == true )
            {
                _data.Remove(item);
                saveList();
            }
        }

        public bool ContainsItem(string item)
        {
            return _data.Contains(item);
        }

        public void delete()
        {
            _data.Clear();

            MD5Prefs.mDeleteKey(_key);
        }

        public void load()
        {
            _data.Clear();

            if( MD5Prefs.mHasKey(_key) )
            {
                string list = MD5Prefs.mGetString(_key);

                // An empty stored string leaves the list empty, so an emptied list round-trips as
                // empty rather than as one blank item.
                if( list != string.Empty )
                {
                    // Items must not contain '*', since load splits on it and such an item would
                    // come back as several.
                    string[] codes = list.Split('*');
                    for( int i = 0; i < codes.Length; ++i )
                    {
                        _data.Add(codes[i]);
                    }
                }
            }
        }

        private void saveList()
        {
            StringBuilder builder = new StringBuilder();
            string value = string.Empty;
            for( int i = 0; i < _data.Count; ++i )
            {
                builder.Append(_data[i]);
                // The separator goes only between items: ["a", "b"] is stored as "a*b".
                if( i < _data.Count - 1 )
                    builder.Append("*");
            }

            value = builder.ToString();

            Debug.Log("show list (" + _key + ") : " + value);

            MD5Prefs.mSetString(_key, value);
        }
    }
}
