/*
 * Serializable holder for a picked entry: display Text, Value and extra strings in ItemData.
 */
using TalriRo;
using TalriRo.CustomControls;
using PrineVo.Controls;
using C1.Win.C1FlexGrid;
using Dapper;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace PrineVo.Custom.SydaraDropdown
{
    [System.Serializable]
    public class SelectedCodeNameItem
    {
        private string _Text;
        private string _Value;
        private List<string> _ItemData;
        public string Text { get { return _Text; } set { _Text = value; } }
        public string Value { get { return _Value; } set { _Value = value; } }
        public List<string> ItemData { get { return _ItemData; } set { _ItemData = value; } }
        /// <summary>
        /// All three members start out non-null: both strings are empty and the list is empty.
        /// </summary>
        public SelectedCodeNameItem()
        {
            _Text = "";
            _Value = "";
            _ItemData = new List<string>();
        }
    }

   
}
