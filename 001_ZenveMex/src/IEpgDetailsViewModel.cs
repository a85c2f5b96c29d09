using System;
using System.Collections.Generic;
using EPG.Data;

namespace ZenveMex
{
    /// <summary>
    /// The view model EPGViewModel shows in its content area: the list, grid or magazine view, or
    /// the no-records view.
    /// </summary>
    public interface IEpgDetailsViewModel
    {
        bool Find(string searchText, bool isIgnoreCase, bool doContinue);
        void DoNow();
        EpgTelecastViewModel SelectedTelecast { get; set; }
        EpgChannel SelectedChannelModel { get; }
        void Loaded();
        void Unloaded();
        void AssignEventHandlers();
        void UnAssignEventHandlers();
        void RefreshChannelList();
        List<EpgChannel> GetChannelDataList();
        void RefreshTelecastTexts();
        void MakeDefaultFocus();
        int Scale { get; set; }
        void OnSchedulerListChanged(object sender, EventArgs e);
    }
}
