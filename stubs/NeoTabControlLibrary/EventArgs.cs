// Stand-in for NeoTabControlLibrary's event arguments: the page a NeoTabWindow event is about.
using System;

namespace NeoTabControlLibrary
{
    public class SelectedIndexChangedEventArgs : EventArgs
    {
        public SelectedIndexChangedEventArgs(NeoTabPage tabPage, int tabPageIndex)
        {
            TabPage = tabPage;
            TabPageIndex = tabPageIndex;
        }

        public NeoTabPage TabPage { get; }

        public int TabPageIndex { get; }
    }

    public class TabPageRemovedEventArgs : EventArgs
    {
        public TabPageRemovedEventArgs(NeoTabPage tabPage)
        {
            TabPage = tabPage;
        }

        public NeoTabPage TabPage { get; }
    }
}
