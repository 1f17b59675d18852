/*
 * Holds the settings for a grid column's combo editor: the lookup source, given as a type or a
 * registry key, the combo box itself, and callbacks for setup, selection, start of edit and key
 * presses.
 */
using TalriRo;
using System;
using System.Data;
namespace PrineVo
{
    [Serializable]
    public class GridCombo 
    {
        public Type LookupKey { get; set; }
        public string LookupRegistryKey { get; set; }
        public SydaraComboBox Combo;
        internal Action<SydaraComboBox> Setup { get; set; }
        internal Action<DataRow> OnSelect { get; set; }
        public Action<SydaraComboBox> OnStartEdit { get; set; }
        public Func<System.Windows.Forms.KeyEventArgs, bool> OnKeyDown { get; set; }
        public bool ShowEditor { get; set; } = true;
        internal bool IsInitializing { get; set; } = false;

        public bool IsLoaded()
        {
            // True when a lookup source is set but no combo box has been attached to Combo yet.
            return (LookupKey != null || !string.IsNullOrEmpty(LookupRegistryKey)) && Combo == null;
        }
    }
}
