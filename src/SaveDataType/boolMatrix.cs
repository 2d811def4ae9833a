/*
 * Keeps a fixed-size grid of flags in memory and persists it through MD5Prefs under one key,
 * storing only the true cells as "row_col" entries joined by '*'. Writes through the indexer
 * update the array and then call save, which edits the cached trueList and rewrites the whole
 * string. Stored values come back only when load is called, which clears the grid before parsing;
 * clear resets memory alone, while delete also removes the stored key.
 */
using System;
using System.Text;
using UnityEngine;


namespace SaveDataType
{
    /// <summary>
    /// ex) boolMatrix arr = new boolMatrix("boolMatrix", 10, 10);
    /// </summary>
    public class boolMatrix
    {
        private bool[,] _data; // key : row, value : col  -> bool
        private string _key = string.Empty;

        /// <summary>
        /// Mirror of the stored string, kept in step by save and load so edits never need to read
        /// storage back.
        /// </summary>
        private string trueList = string.Empty;

        public boolMatrix( string key, int row, int col )
        {
            _key = key;
            _data = new bool[row, col];
        }

        public bool this[int row, int col]
        {
            get 
            {
                return _data[row, col];
            }
            set
            {
                // Skipping unchanged values keeps a cell from being appended twice to trueList.
                if(_data[row, col] != value)
                {
                    _data[row, col] = value;
                    save(row,col);
                }
            }
        }

        /// <summary>
        /// Appends "row_col" for a cell set true to the running list, or drops it for a cell set
        /// false, and rewrites the whole list under _key.
        /// </summary>
        private void save( int row, int col )
        {
            if( !_data[row, col] )
            {
                // Removes the exact entry: with "0_1*2_3", clearing cell (0,1) leaves "2_3", and
                // clearing the last entry leaves an empty string.
                trueList = string.Join("*", Array.FindAll(trueList.Split('*'), s => s != row + "_" + col));
                MD5Prefs.mSetString(_key, trueList);
                return;
            }

            StringBuilder builder = new StringBuilder();
            // Avoids a leading '*' when the list is empty, so the first true cell is stored as
            // "0_1" alone.
            if( trueList != string.Empty )
            {
                builder.Append(trueList);
                builder.Append("*");
            }

            builder.Append(row);
            builder.Append("_");
            builder.Append(col);
            
            trueList = builder.ToString();

            MD5Prefs.mSetString(_key, trueList);
        }

        public void load()
        {
            clear();

            if( MD5Prefs.mHasKey(_key) )
            {
                string list = trueList = MD5Prefs.mGetString(_key);

                if( list != string.Empty )
                {
                    string[] codes = list.Split('*');

                    foreach(string s in codes)
                    {
                        string[] code = s.Split('_');

                        // A stored index outside the current row or column count throws
                        // IndexOutOfRangeException.
                        _data[int.Parse(code[0]), int.Parse(code[1])] = true;
                    }
                }
            }
        }

        public void clear()
        {
            for( int i = 0; i < _data.GetLength(0); ++i )
            {
                for(int j = 0; j < _data.GetLength(1); ++j )
                {
                    _data[i, j] = false;
                }
            }

            // The stored key is left untouched, so after clear the next cell write replaces the
            // stored list with only the cells set since then.
            trueList = string.Empty;
        }

        public void delete()
        {
            clear();

            MD5Prefs.mDeleteKey(_key);
        }

        public int getLength( int demension )
        {
            return _data.GetLength(demension);
        }
    }
}
