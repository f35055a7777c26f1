/*
 * Holds a named group of LoggingTableItems with a footer, plus a BaseAdapter reference that
 * callers store and read back.
 */
using Android.OS;
using System.Collections.Generic;
using Android.Widget;

namespace WelteLin
{
    // A LoggingTableGroup that holds other LoggingTableItems
    public class LoggingTableGroup
    {
        #region public members

        public string Name { get; set; }
        public string Footer { get; set; }
        /// <summary>
        /// Shares the list object held in _items, so assigning replaces that list rather than
        /// copying its items.
        /// </summary>
        public List<LoggingTableItem> Items { get => this._items; set => this._items = value; }

        public LoggingTableGroup()
        {
        }

        /// <summary>
        /// Starts empty, so Items is non-null until null is assigned.
        /// </summary>
        protected List<LoggingTableItem> _items = new List<LoggingTableItem>();
        BaseAdapter _adapter;

        public BaseAdapter Adapter
        {
            get
            {
                return _adapter;
            }

            set
            {
                _adapter = value;
            }
        }
        #endregion

    }
}
