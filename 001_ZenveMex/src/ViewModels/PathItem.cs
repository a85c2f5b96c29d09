/*
 * Holds a path string and index, a previous node list, the node that owned that list and a
 * previous menu root. Every property is freely settable and unchecked.
 */
using System;
using ZenveMex.Common;
using System.Collections.ObjectModel;
using ChList;
using System.IO;
using System.Windows.Threading;
using ProgDvbNet;
using BaseTypes;
using ProgDvbCommon;

namespace ZenveMex.ViewModels
{
    public class PathItem
    {
        public string Path { get; set; }
        public int Index { get; set; }


        public BaseNodeViewModel PrevListOwner { get; set; }
        public ObservableCollection<BaseNodeViewModel> PrevList { get; set; }

        public MenuItemViewModel PrevRoot { get; set; }
    }
}
