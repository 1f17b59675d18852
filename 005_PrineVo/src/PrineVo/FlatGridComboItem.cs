/*
 * Configuration and pending state for a combo editor used inside a grid cell. Public members hold
 * the lookup key or registry key and the callbacks for setup, row selection, edit start and key
 * handling. OnKeyDown returns a bool for each key. Internal members record a requested open that
 * has not happened yet: the target cell, whether to drop the list down, the first typed key, and
 * whether to clear the editor when it shows.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Editor = PrineVo.FlatGridComboEditor;

namespace PrineVo
{
    public class FlatGridComboItem
    {
        public Type LookupKey { get; set; }
        public string LookupRegistryKey { get; set; }
        public Action<Editor> Setup { get; set; }
        public Action<DataRow> OnSelect { get; set; }
        public Action<Editor> OnStartEdit { get; set; }
        public Func<KeyEventArgs, bool> OnKeyDown { get; set; }
        public bool ShowEditor { get; set; } = true;

        internal bool IsInitializing { get; set; }
        /// <summary>
        /// A row or column index of -1 means no cell is waiting to be opened.
        /// </summary>
        internal int PendingRowIndex { get; set; } = -1;
        internal int PendingColIndex { get; set; } = -1;

        public Editor Editor { get; set; }

        internal bool HasPendingOpen { get; set; }
        internal bool PendingOpenDropdown { get; set; }
        internal char? PendingInitialKeyChar { get; set; }
        internal bool PendingClearOnShow { get; set; }
    }
}
