/*
 * Preview view models for channel-list nodes, each reading its caption live from the node it
 * wraps. The channel preview's Update takes the current event and the next two for the node's
 * channel from the main EPG storage. It turns them into display strings, a left-time text and a
 * progress value, clearing the fields of any event that is missing. It keeps the last matched EPG
 * channel, so the global lookup runs only when the channel ID changes. The folder preview builds,
 * on first access, a read-only list of up to 19 child nodes plus one summary entry for the rest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZenveMex.Common;
using ZenveMex.Misc;
using ZenveMex.Models;
using BaseTypes;
using EPG.Data;
using EPG;

namespace ZenveMex.ViewModels
{
    public abstract class BaseChannelListPreviewViewModel : BaseViewModel
    {
        protected readonly BaseNodeViewModel _channelListItem;

        protected BaseChannelListPreviewViewModel(BaseNodeViewModel channelListItem)
        {
            _channelListItem = channelListItem;
        }

        /// <summary>
        /// Empty in the base class; the channel preview overrides it to refresh EPG fields, and the
        /// folder preview keeps this no-op.
        /// </summary>
        public virtual void Update()
        {

        }

        public string Caption
        {
            get
            {
                return _channelListItem.Caption;
            }
        }

    }

    /// <summary>
    /// Channel item's preview.
    /// </summary>
    public class ChannelPreviewViewModel : BaseChannelListPreviewViewModel
    {
        public ChannelPreviewViewModel(ChannelNodeViewModel channelListItem)
            : base(channelListItem)
        {
        }

        public override void Update()
        {
            EpgEvent epgCurrent = null;
            EpgEvent epgNext1 = null;
            EpgEvent epgNext2 = null;

            if (_channelListItem.Model.Type == ChList.Node.EType.channel)
            {
                // The cached EPG channel is reused while CompareIDes returns 0 against the node's
                // channel ID. Otherwise FindGlobal runs again, and a null result leaves all three
                // events null.
                if (_lastEpgChannel == null || (_lastEpgChannel.OrigenalChannel.m_ID.CompareIDes(_channelListItem.Model.Channel.m_ID) != 0))
                    _lastEpgChannel = EpgInstance.MainStorage.FindGlobal(_channelListItem.Model.Channel.m_ID);

                if (_lastEpgChannel != null)
                {
                    // All three events are resolved against this one timestamp, so the current
                    // event and the two after it refer to the same moment.
                    var cur = CrossPlatformCpp.ChannelTime.UtcNow();

                    epgCurrent = _lastEpgChannel.unsafeGetEventByOrder(EEventOrder.Current, cur);
                    epgNext1 = _lastEpgChannel.unsafeGetEventByOrder(EEventOrder.Next1, cur);
                    epgNext2 = _lastEpgChannel.unsafeGetEventByOrder(EEventOrder.Next2, cur);
                }
            }
            else
            {
                // Non-channel nodes drop the cache, so every event field below becomes empty and
                // progress becomes 0.
                _lastEpgChannel = null;
            }

            long curProg = 0;

            if (epgCurrent != null)
            {

                CurrentEpgEventName = epgCurrent.GetDefaultCaption(EpgInstance.MainStorage.MainBaseDefaultLanguage);
                CurrentEpgEventDescription = epgCurrent.GetDefaultDescription(EpgInstance.MainStorage.MainBaseDefaultLanguage);
                // Start times are held in UTC and shown in local time.
                CurrentEpgEventTime = MyStringConverts.GetShortTimeString(epgCurrent.UtcTime.ToLocalTime());

                // A negative percent shows the left time as 00:00; otherwise the left time is the
                // event end minus the current UTC time.
                curProg = UICurrentEventEx.GetDurationPercent(epgCurrent);
                if (curProg >= 0)
                {
                    TimeSpan lft = epgCurrent.UtcEndTime - (DateTime.UtcNow);
                    CurrentEpgEventLeftTime = MyStringConverts.GetShortTimeString(lft);
                }
                else
                {
                    CurrentEpgEventLeftTime = "00:00";
                }
            }
            else
            {
                CurrentEpgEventName = "";
                CurrentEpgEventDescription = "";
                CurrentEpgEventTime = "";
                CurrentEpgEventLeftTime = "";
            }
            // Set even without a current event, which resets progress to 0.
            CurrentEpgEventProgress = curProg;

            if (epgNext1 != null)
            {
                NextEpgEvent1Name = epgNext1.GetDefaultCaption(EpgInstance.MainStorage.MainBaseDefaultLanguage);
                NextEpgEvent1Time = MyStringConverts.GetShortTimeString(epgNext1.UtcTime.ToLocalTime());
            }
            else
            {
                NextEpgEvent1Name = "";
                NextEpgEvent1Time = "";
            }

            
            if (epgNext2 != null)
            {
                NextEpgEvent2Name = epgNext2.GetDefaultCaption(EpgInstance.MainStorage.MainBaseDefaultLanguage);
                NextEpgEvent2Time = MyStringConverts.GetShortTimeString(epgNext2.UtcTime.ToLocalTime());
            }
            else
            {
                NextEpgEvent2Name = "";
                NextEpgEvent2Time = "";
            }
        }
        
        #region Properties
        string _CurrentEpgEventTime;
        string _NextEpgEvent1Time;
        string _NextEpgEvent1Name;
        string _CurrentEpgEventName;
        string _CurrentEpgEventDescription;
        string _CurrentEpgEventLeftTime;
        string _NextEpgEvent2Time;
        string _NextEpgEvent2Name;
        double _CurrentEpgEventProgress;
        /// <summary>
        /// The last EPG channel found for this node: null until the first lookup and reset for
        /// non-channel nodes.
        /// </summary>
        global::EPG.Data.EpgChannel _lastEpgChannel;

        public string CurrentEpgEventDescription
        {
            get { return _CurrentEpgEventDescription; }
            private set { SetProperty(ref _CurrentEpgEventDescription, value, "CurrentEpgEventDescription"); }
        }


        public string CurrentEpgEventLeftTime
        {
            get { return _CurrentEpgEventLeftTime; }
            private set { SetProperty(ref _CurrentEpgEventLeftTime, value, "CurrentEpgEventLeftTime"); }
        }

        public string NextEpgEvent2Time
        {
            get { return _NextEpgEvent2Time; }
            private set { SetProperty(ref _NextEpgEvent2Time, value, "NextEpgEvent2Time"); }
        }
        public string NextEpgEvent2Name
        {
            get { return _NextEpgEvent2Name; }
            private set { SetProperty(ref _NextEpgEvent2Name, value, "NextEpgEvent2Name"); }
        }
        public string CurrentEpgEventName
        {
            get { return _CurrentEpgEventName; }
            set { SetProperty(ref _CurrentEpgEventName, value, "CurrentEpgEventName"); }
        }

        public string CurrentEpgEventTime
        {
            get { return _CurrentEpgEventTime; }
            private set { SetProperty(ref _CurrentEpgEventTime, value, "CurrentEpgEventTime"); }
        }

        public double CurrentEpgEventProgress
        {
            get { return _CurrentEpgEventProgress; }
            set { SetProperty(ref _CurrentEpgEventProgress, value, "CurrentEpgEventProgress"); }
        }

        public string NextEpgEvent1Time
        {
            get { return _NextEpgEvent1Time; }
            private set { SetProperty(ref _NextEpgEvent1Time, value, "NextEpgEvent1Time"); }
        }

        public string NextEpgEvent1Name
        {
            get { return _NextEpgEvent1Name; }
            set { SetProperty(ref _NextEpgEvent1Name, value, "NextEpgEvent1Name"); }
        }

        /// <summary>
        /// Reads Info from the wrapped node on every access.
        /// </summary>
        public ChannelInfo Info
        {
            get
            {
                return _channelListItem.Info;
            }
        }
        #endregion Properties
    }

    public class FolderPreviewViewModel : BaseChannelListPreviewViewModel
    {
        public FolderPreviewViewModel(BaseFolderNodeViewModel channelListItem)
            : base(channelListItem)
        {
        }

        ReadOnlyObservableCollection<BaseNodeViewModel> _previewItems;

        public ReadOnlyObservableCollection<BaseNodeViewModel> PreviewItems
        {
            get
            {
                // Built on first access only. The collection is created from a separate list, so
                // later changes to the node's Nodes are not reflected.
                if (_previewItems == null)
                {
                    int previewItemsCount = 19;
                    List<BaseNodeViewModel> nodes = _channelListItem.Nodes.Take(previewItemsCount)
                        .ToList<BaseNodeViewModel>();

                    // Worked case: 25 children give the first 19 plus a placeholder with the text
                    // "more 6 items", 20 entries in all. With 19 or fewer children, no placeholder
                    // is added.
                    if (_channelListItem.Nodes.Count > previewItemsCount)
                    {
                        int more = _channelListItem.Nodes.Count - previewItemsCount;
                        // The placeholder is a ChannelNodeViewModel over a ChList.Node built from
                        // text, with its other two arguments null.
                        nodes.Add(
                            new ChannelNodeViewModel(
                                new ChList.Node(String.Format("more {0} items", more), null, null))
                            );

                    }
                    ObservableCollection<BaseNodeViewModel> previewItems = new ObservableCollection<BaseNodeViewModel>(nodes);
                    _previewItems = new ReadOnlyObservableCollection<BaseNodeViewModel>(previewItems);
                }
                return _previewItems;
            }
        }


    }
}
