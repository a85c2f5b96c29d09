/*
 * Supplies an EPG details view model whose only content is a localized message read in the
 * constructor. The other interface members do nothing: Find always reports no match and
 * GetChannelDataList returns null.
 */
using System;
using System.Collections.Generic;
using EPG.Data;
using ZenveMex.Common;

namespace ZenveMex
{
    public class EPGNoRecordsViewModel : BaseViewModel, IEpgDetailsViewModel
    {
        private string _message;

        public EPGNoRecordsViewModel()
        {
            // The text is read once here, and nothing in this class refreshes it later.
            Message = ProgDvbNet.Loc.GetWpfString("NoEpgRecords.Message");
        }

        #region Bindings
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value, "Message"); }
        }
        #endregion

        /// <summary>
        /// Returns false whatever the search text or flags, so a search never finds anything in
        /// this view.
        /// </summary>
        public bool Find(string searchText, bool isIgnoreCase, bool doContinue)
        {
            return false;
        }

        public void DoNow()
        {
        }

        public EpgTelecastViewModel SelectedTelecast { get; set; }
        public EpgChannel SelectedChannelModel { get; private set; }
        public void Loaded()
        {
        }
        
        public void Unloaded()
        {
        }

        public void AssignEventHandlers()
        {
        }

        public void UnAssignEventHandlers()
        {
        }

        public void RefreshChannelList()
        {
        }

        /// <summary>
        /// Callers get null rather than an empty list and must check for it before iterating.
        /// </summary>
        public List<EpgChannel> GetChannelDataList()
        {
            return null;
        }

        public void RefreshTelecastTexts()
        {
        }

        public void MakeDefaultFocus()
        {
        }

        public int Scale { get; set; }

        public void OnSchedulerListChanged(object sender, EventArgs e)
        {
        }
    }
}
