using System;
using System.Collections.Generic;

namespace PrineVo.Custom.SydaraDropdown
{
    /// <summary>
    /// Serializable, so every field must stay serializable.
    /// </summary>
    [Serializable]
    public class SelectedCodeNameItem
    {

        private string _Text;
        private string _Value;
        private List<string> _ItemData;

        /// <summary>
        /// Gets/sets the displayed text
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        /// <summary>
        /// Gets/sets the actual value
        /// </summary>
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// Gets/sets the additional item data
        /// </summary>

        public List<string> ItemData
        {
            get { return _ItemData; }
            set { _ItemData = value; }
        }

        /// <summary>
        /// Strings start empty and the list starts empty, never null, so readers of a new item need
        /// no null checks.
        /// </summary>
        public SelectedCodeNameItem()
        {
            _Text = "";
            _Value = "";
            _ItemData = new List<string>();
        }
    }
}
