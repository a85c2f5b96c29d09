/*
 * Holds the program-wide view of the playback graphs reported by the engine and keeps the UI in
 * step with them. RefreshGraphList pulls the engine's description list and, through
 * UpdateTabControlWindowList, reconciles it with PlaybackGraphs. Background graphs go to
 * BackgroundPanelsManager, and the rest get a VideoPanelControl in VideoPanels. The panel of the
 * engine's current graph becomes SelectedVideoPanel, while each other panel is hosted in a
 * PiPWindow laid out by the multichannel options. Other members answer queries on the cached
 * Graphs array and act on graphs for PiP toggling, channel-change follow-up, background recording
 * and graph-selection menus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZenveMex.UserControls;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using ProgDvbEngine;
using System.Windows.Threading;
using ProgDvbNet;
using BaseTypes;
using System.Windows.Forms;
using System.Windows.Interop;
using ZenveMex.ViewModels;
using ZenveMex.Common;

namespace ZenveMex
{
    public class VideoWindowList : BaseViewModel
    {
        readonly ObservableCollection<VideoPanelControl> _videoPanels = new ObservableCollection<VideoPanelControl>();


        /// <summary>
        /// Every graph known from the last refresh, background ones included, so its count can
        /// exceed VideoPanels.Count.
        /// </summary>
        public List<CGraph> PlaybackGraphs = new List<CGraph>();
        /// <summary>
        /// PiP windows for the non-current panels, matched to their panels through DataContext.
        /// </summary>
        private List<PiPWindow> _pipWindows = new List<PiPWindow>();

        /// <summary>
        /// The engine's maximum graph count, stored on each refresh.
        /// </summary>
        private int _MaxCount = 0;


        /// <summary>
        /// Invalid until a refresh finds a panel for the engine's current graph.
        /// </summary>
        CGraph _currentGraph;



        VideoPanelControl _selectedVideoPanel;

        /// <summary>
        /// The last description list from the engine; it is an empty array before the first refresh
        /// and after the engine returns a null list.
        /// </summary>
        protected CGraphDescription[] Graphs = new CGraphDescription[0];
        public BackgroundPanelsManager Backgrounds;
        public MultiVideoControlViewModel MVC;

        private static VideoWindowList _instance;

        private VideoPanelControl _PipVideoPanel;





        /// <summary>
        /// Created on the first call and shared after that; the constructor is private.
        /// </summary>
        public static VideoWindowList Instance()
        {
            if (_instance == null)
            {
                _instance = new VideoWindowList();
            }
            return _instance;
        }




        private VideoWindowList()
        {
            _MaxCount = 0;
            _currentGraph = CGraph.GetInvalid();
            Backgrounds = new BackgroundPanelsManager();
        }

        /// <summary>
        /// Reconciles PlaybackGraphs with Graphs. lDel starts as a copy of every known graph, each
        /// graph that is still described is struck from it, and new graphs are added, so whatever
        /// remains in lDel afterwards is a graph the engine dropped.
        /// </summary>
        private void UpdateTabControlWindowList()
        {
            try
            {
                List<CGraph> lDel = new List<CGraph>();
                lDel.AddRange(PlaybackGraphs);

                bool bForceShowMultiChannel = false;
                int oldCount = VideoPanels.Count;

                foreach (CGraphDescription gd in Graphs)
                {
                    int i = -1;
                    for (int j = 0; j < PlaybackGraphs.Count && i == -1; j++)
                    {
                        if (PlaybackGraphs[j].Equals(gd.m_ID))
                            i = j;
                    }
                    if (i == -1)
                    {
                        // Background graphs get no video panel because BackgroundPanelsManager
                        // tracks them instead, but they still join PlaybackGraphs.
                        if (gd.m_Type == CGraphDescription.EType.BackgroundRecord ||
                             gd.m_Type == CGraphDescription.EType.Background2)
                        {
                            Backgrounds.AddGraph(gd);
                        }
                        else
                        {
                            VideoPanelControl videoPanel = new VideoPanelControl(gd);
                            VideoPanels.Add(videoPanel);
                        }
                        this.PlaybackGraphs.Add(gd.m_ID);
                    }
                    else
                    {
                        lDel.Remove(PlaybackGraphs[i]);
                    }
                }

                // RemoveGraph is called for every dropped graph whatever its kind, and a matching
                // panel, if any, has its video window destroyed before it leaves the collection.
                foreach (var graph in lDel)
                {
                    Backgrounds.RemoveGraph(graph);
                    var videoPanel = VideoPanels.Where(panel => panel.GraphID.Equals(graph)).FirstOrDefault();
                    if (videoPanel != null)
                    {
                        videoPanel.DestroyVideoWindow();
                        VideoPanels.Remove(videoPanel);
                    }
                    PlaybackGraphs.Remove(graph);
                }
                lDel.Clear();

                // Counts only video panels, not background graphs, as oldCount does.
                int playbackCount = VideoPanels.Count;
                // Multichannel rendering turns on only when the panel count rises from below two
                // to two or more, and off when it falls from two or more to at most one. Example:
                // 1 to 3 turns it on, 3 to 2 changes nothing, 2 to 1 turns it off.
                if (playbackCount > 1)
                {
                    if ((oldCount != playbackCount || bForceShowMultiChannel) && oldCount < 2)
                    {
                        CVideoWindow.MultiChannelRendering(true);
                    }
                }
                else if (oldCount > 1)
                {
                    CVideoWindow.MultiChannelRendering(false);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the lists may stay partly updated.
                ProgDvbCommon.UILog.Log("UpdateTabControlWindowList Exception - " + e.Message);
            }
        }
        /// <summary>
        /// Closes every graph and every PiP window; PlaybackGraphs and VideoPanels themselves are
        /// left as they are.
        /// </summary>
        public void CloseAllGraphs()
        {
            foreach (CGraph gd in PlaybackGraphs)
            {
                CGraph g = gd;
                if (g != null) g.Close();
            }
            if (_pipWindows.Count > 0)
            {
                _pipWindows.ForEach(w => { w.Close(); });
                _pipWindows.Clear();
            }
        }

        /// <summary>
        /// Returns the graphs that currently have any recording; graphs the engine no longer knows
        /// are skipped, and before the first graph there are none.
        /// </summary>
        public List<CGraph> GetRecordings()
        {
            List<CGraph> list = new List<CGraph>();
            foreach (CGraphDescription gd in Graphs ?? new CGraphDescription[0])
            {
                CGraph g = gd.m_ID;
                // A non-null result from IsAnyRecordingInGraph counts as recording.
                if (g != null && g.IsAnyRecordingInGraph() != null)
                {
                    list.Add(gd.m_ID);
                }
            }

            return list;
        }

        public CGraphDescription GetDescription(CGraph graph)
        {
            // An invalid graph returns null without scanning; otherwise the first description
            // whose ID equals the graph is returned.
            if (graph.IsInvalid())
                return null;
            foreach (CGraphDescription gd in Graphs)
            {
                if (gd.m_ID.Equals(graph))
                    return gd;
            }
            return null;
        }
        /// <summary>
        /// Acts only while the TV screen is shown.
        /// </summary>
        public void ActionPipRealization(ProgDvbCommon.MultiChannel.EPipToggleMode mode)
        {
            if (StateManager.LastScreen != EMainMenuActionsID.TV)
                return;

            if (mode == ProgDvbCommon.MultiChannel.EPipToggleMode.CloseAll)
            {
                ProgDvbEngine.Engine.SetChannel(null, null, ESetChildChannelMode.Normal);
                return;
            }

            // With a single playback graph that has a channel, CloseCurrent does nothing, and
            // every other mode makes the same engine call as CloseAll.
            if ((PlaybackGraphs.Count == 1)
                && (PlaybackGraphs[0].GetCurrentChannel() != null))
            {
                if (mode != ProgDvbCommon.MultiChannel.EPipToggleMode.CloseCurrent)
                {
                    ProgDvbEngine.Engine.SetChannel(null, null, ESetChildChannelMode.Normal);
                }
                return;
            }

            // The current graph comes from the last RefreshGraphList and may be invalid.
            CGraph _selectedGraphID = GetCurrrentGraphID();
            // After the checks above, modes other than Next, Simple and CloseCurrent do nothing.
            switch (mode)
            {
                case ProgDvbCommon.MultiChannel.EPipToggleMode.Next:
                    {
                        int i = -1;
                        for (int j = 0; i == -1 && j < PlaybackGraphs.Count; j++)
                        {
                            if (PlaybackGraphs[j].Equals(_selectedGraphID))
                                i = j;
                        }

                        if (i < 0)
                            return;

                        // Wraps to the first graph. With 3 graphs and the current one at index 2,
                        // (2 + 1) % 3 = 0 is selected. If the current graph is not in
                        // PlaybackGraphs, nothing is selected.
                        i = (i + 1) % PlaybackGraphs.Count;

                        PlaybackGraphs[i].Select();
                        break;
                    }

                case ProgDvbCommon.MultiChannel.EPipToggleMode.Simple:
                case ProgDvbCommon.MultiChannel.EPipToggleMode.CloseCurrent:
                    {
                        // A DsChannel selection, which is also what GetGraphType reports for an
                        // unknown graph, is swapped for the last description of another type,
                        // because the loop does not stop at the first match; if there is none, the
                        // selection stays.
                        if (this.GetGraphType(_selectedGraphID) == CGraphDescription.EType.DsChannel)
                        {
                            for (int i = 0; i < Graphs.Length; i++)
                            {
                                if (Graphs[i].m_Type != CGraphDescription.EType.DsChannel)
                                {
                                    _selectedGraphID = Graphs[i].m_ID;
                                }
                            }
                        }

                        // Graphs to close are gathered first and closed in a second pass, so the
                        // close calls run outside the scan of PlaybackGraphs; background graphs
                        // other than the kept one are closed too.
                        List<CGraph> list = new List<CGraph>();
                        for (int i = 0; i < PlaybackGraphs.Count; i++)
                        {
                            if (!PlaybackGraphs[i].Equals(_selectedGraphID))
                                list.Add(PlaybackGraphs[i]);
                        }

                        foreach (CGraph graph in list)
                        {
                            graph.Close();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Pulls the graph list from the engine, rebuilds panels, then places every non-current
        /// panel in its own PiP window and moves each native video window to its panel's client
        /// rectangle. A null list counts as an empty one, so every panel and PiP window goes.
        /// </summary>
        public void RefreshGraphList(CGraph currentGr)
        {
            CGraph currentGraphId_OnMyChannels = CGraph.GetCurrentValue();

            CGraphDescriptionList mainGraphInfo = ProgDvbEngine.Engine.GetGraphDescriptionList();

            this._MaxCount = mainGraphInfo.m_MaxGraphsCount;
            currentGraphId_OnMyChannels = mainGraphInfo.m_CurrentGraph;
            CGraphDescription[] graphs = mainGraphInfo.m_List;

            ProgDvbCommon.MultiChannel.ParentControlBC._m.UpdatePlaybackChannelsList(mainGraphInfo);
            if (graphs != null)
            {
                this.Graphs = graphs;

                this.UpdateTabControlWindowList();
            }
            else
            {
                this.Graphs = new CGraphDescription[0];
                this.UpdateTabControlWindowList();
            }


            int panelsCounter = 0;
            // Reset before the panel loop, so it stays invalid when no panel matches the engine's
            // current graph.
            _currentGraph = CGraph.GetInvalid();

            // A snapshot of the windows before the loop; any window not reused for a non-current
            // panel is closed afterwards.
            List<PiPWindow> lPipDel = new List<PiPWindow>();
            lPipDel.AddRange(this._pipWindows);

            ContentControl lastPlayPanel = null;

            foreach (var currentVideoPanel in VideoPanels)
            {
                int i = -1;
                for (int j = 0; j < _pipWindows.Count; j++)
                {
                    if (_pipWindows[j].DataContext == currentVideoPanel)
                    {
                        i = j;
                        break;
                    }
                }


                // The current graph's panel leaves PiP. Its window is detached and dropped from
                // _pipWindows, but it is still in the lPipDel snapshot, so the closing loop below
                // closes it.
                if (currentVideoPanel.GraphID.Equals(currentGraphId_OnMyChannels))
                {
                    this._currentGraph = currentVideoPanel.GraphID;
                    if (i >= 0)
                    {
                        _pipWindows[i].DataContext = null;

                        this._pipWindows.RemoveAt(i);
                    }
                    this.SelectedVideoPanel = currentVideoPanel;
                }
                else
                {
                    if (SelectedVideoPanel == currentVideoPanel)
                        SelectedVideoPanel = null;

                    // panelsCounter counts only non-current panels. With three panels and one of
                    // them current, the other two get slots 0 and 1 out of 2, sized against the
                    // main window.
                    System.Drawing.Rectangle r = ProgDvbNet.CMyOptions._m.MultiChannel.GetSmallWindowBounds(
                        panelsCounter++, this.VideoPanels.Count - 1,
                        (int)(System.Windows.Application.Current.MainWindow.Width),
                        (int)(System.Windows.Application.Current.MainWindow.Height));

                    PiPWindow p = null;
                    if (i < 0)
                    {
                        p = new PiPWindow();
                        this._pipWindows.Add(p);

                        // A new window takes the panel out of its ContentControl host, and that
                        // host is remembered so the selected panel can be placed in it at the end.
                        lastPlayPanel = currentVideoPanel.Parent as ContentControl;
                        if (lastPlayPanel != null)
                            lastPlayPanel.Content = null;

                        p.DataContext = currentVideoPanel;
                    }
                    else
                    {
                        p = this._pipWindows[i];
                        lPipDel.Remove(p);
                    }

                    // The window is hidden while its content size and position change, then shown
                    // again.
                    p.Hide();

                    p.cc.Width = r.Width;
                    p.cc.Height = r.Height;
                    p.Top = r.Top;
                    p.Left = r.Left;
                    p.Show();
                }

                // Every panel, current or not, has its native video window moved to its video
                // panel's client rectangle.
                System.Drawing.Rectangle rr = (currentVideoPanel).videoPanel.ClientRectangle;
                currentVideoPanel.GraphID.Video_MoveWindow(rr.Left, rr.Top, rr.Width, rr.Height, false);
            }

            for (int i = 0; i < lPipDel.Count; i++)
            {
                PiPWindow p = lPipDel[i];
                p.Close();
                _pipWindows.Remove(p);
            }

            // If any panel was taken out of a host during this pass and a panel is selected, the
            // last such host gets the selected panel.
            if (lastPlayPanel != null && SelectedVideoPanel != null)
            {
                lastPlayPanel.Content = (SelectedVideoPanel);
            }
        }



        /// <summary>
        /// Returns the graph set by the last RefreshGraphList; it is invalid before the first
        /// refresh or when no panel matched.
        /// </summary>
        public CGraph GetCurrrentGraphID()
        {
            return _currentGraph;
        }

        public VideoPanelControl PipVideoPanel
        {
            get { return _PipVideoPanel; }
            set
            {
                this.SetProperty(ref _PipVideoPanel, value, "PipVideoPanel");
            }
        }


        public void Timer_PerSecond()
        {
            this.Backgrounds.Timer_PerSecond();
        }

        /// <summary>
        /// Only background graphs are updated; for any other graph the call does nothing.
        /// </summary>
        public void UpdateRecordStatusOfCurrentGraph(CGraph graph, bool isRecording)
        {
            var bChannel = Backgrounds.FindBgChannelPanel(graph);
            if (bChannel != null)
            {
                bChannel.UpdateRecordStatus(isRecording);
            }
        }

        public MultiVideoControlViewModel GetMultiVideoControl()
        {
            // There is no multi-video control with one panel or none.
            if (this.VideoPanels.Count <= 1)
            {
                return null;
            }
            return MVC;
        }
        public VideoPanelControl FindGraphViewModelById(CGraph graphId)
        {
            // The first panel whose GraphID equals the given graph, or null if there is none.
            return _videoPanels.Where(videoPanel => videoPanel.GraphID.Equals(graphId)).FirstOrDefault();
        }

        public CGraphDescription.EType GetGraphType(CGraph graph)
        {
            foreach (CGraphDescription gd in Graphs)
            {
                if (gd.m_ID.Equals(graph))
                    return gd.m_Type;
            }
            // A graph that is not in the last description list is reported as DsChannel.
            return CGraphDescription.EType.DsChannel;
        }

        public bool IsPressentGraphForChannel(BaseTypes.ChannelID id, bool bSetFocusIfFound)
        {
            // With no current graph the answer is false, and PlaybackGraphs is not scanned.
            if (this.GetCurrrentGraphID().IsInvalid())
            {
                return false;
            }

            foreach (CGraph g in PlaybackGraphs)
            {
                CGraph graph = g;
                Channel ch = graph.GetCurrentChannel();
                // Channels match when CompareIDes returns zero; the first matching graph ends the
                // search and is selected if requested.
                if ((ch != null) && (ch.m_ID.CompareIDes(id)) == 0)
                {
                    if (bSetFocusIfFound)
                    {
                        graph.Select();
                    }
                    return true;
                }
            }
            return false;
        }

        public void OnAfterChangeChannelProc(CGraph graphID, Channel ch, string fname, bool isFile)
        {
            StateManager.TestErrorMessageText();
            // The playback-mode flag is true only for a TV-type channel, and false when the
            // channel is null.
            if (ch != null)
            {
                MainCDManager._m.SaveLastChannelID(ch);
                {
                    StateManager.bTvChannelPlayBackMode = ch.GetChannelType() == EChannelType.TV;
                }
            }
            else
            {
                StateManager.bTvChannelPlayBackMode = false;
            }

            // A background graph gets the channel change and the focus, and a BackgroundRecord
            // graph also starts recording into a generated file name.
            var bChannel = Backgrounds.FindBgChannelPanel(graphID);
            if (bChannel != null)
            {
                bChannel.AfterChannelChange(ch);
                Backgrounds.SetFocus(graphID);

                CGraphDescription gd = GetDescription(graphID);
                if (gd != null && gd.m_Type == CGraphDescription.EType.BackgroundRecord)
                {
                    CGraph g = gd.m_ID;

                    string sRecordFileName = "";
                    Channel currCh = g.GetCurrentChannel();
                    if (currCh != null)
                    {
                        Tools.RecordFileNameGenerator.EpgParams epg = null;
                        if (currCh != null)
                        {
                            // The EPG item is looked up for a moment two seconds after the current
                            // UTC time. The file name is built from the record-format option, the
                            // channel, that item and the local time.
                            epg = EPG.EpgInstance.GetEpgItemForRecord(currCh.m_ID, CrossPlatformCpp.ChannelTime.UtcNow() + TimeSpan.FromSeconds(2));
                        }
                        sRecordFileName = Tools.RecordFileNameGenerator._m.Make(ProgDvbNet.CMyOptions._m.m_RecordFormat, currCh, epg, DateTime.Now);
                    }
                    // The start-record OSD is shown before StartRecord is called.
                    ProgDvbNet.UIApi._m.ActionList_ShowStartRecordOSD(false, g.GetCurrentChannel(), sRecordFileName);

                    String errMsg = "";
                    g.StartRecord(sRecordFileName, out errMsg, new DateTime(), 0);
                }
            }
            else
            {
                // For other graphs only the panel caption changes: the file name for file
                // playback, the channel caption for a channel, and for no channel a placeholder
                // only when the graph has no video window.
                VideoPanelControl p = this.FindGraphViewModelById(graphID);
                string name = "";
                if (isFile)
                {
                    // A null path is treated as empty before the file name is taken, and the full
                    // path goes to the signal manager.
                    name = System.IO.Path.GetFileName(fname ?? "");
                    ProgTvSignalManager._m.SetPlaybackFile(graphID, fname);
                }
                else if (ch == null)
                {
                    if (!graphID.IsVideoWindowPressent())
                    {
                        name = "no channe";
                    }
                }
                else
                {
                    name = ch.m_Caption;
                }

                // If no panel shows this graph, the caption is not applied.
                if (p != null)
                {
                    p.Caption = name;
                }
            }




        }

        public ObservableCollection<VideoPanelControl> VideoPanels
        {
            get { return _videoPanels; }
        }

        public VideoPanelControl SelectedVideoPanel
        {
            get { return _selectedVideoPanel; }
            set { this.SetProperty(ref _selectedVideoPanel, value, "SelectedVideoPanel"); }
        }

        /// <summary>
        /// Fills the list with graph choices and returns whether a graph menu applies. It returns
        /// false with fewer than two graphs, and true with an empty list for exactly two. Otherwise
        /// each non-background graph gets one radio item, checked for the current graph, that
        /// selects its graph when run.
        /// </summary>
        public bool CollectMenuItems(ObservableCollection<MenuItemModel> list)
        {
            list.Clear();
            if (Graphs == null || Graphs.Length < 2)
            {
                return false;
            }

            if (Graphs.Length == 2)
                return true;

            foreach (CGraphDescription gd in Graphs)
            {
                if (gd.m_Type != CGraphDescription.EType.Background2 && gd.m_Type != CGraphDescription.EType.BackgroundRecord)
                {
                    MenuItemModel it = new MenuItemModel();
                    it.Tag = gd.m_ID;
                    it.Header = gd.m_Caption;
                    it.IsRadio = gd.m_ID.Equals(GetCurrrentGraphID());
                    it.Action = () =>
                    {
                        CGraph g = (CGraph)it.Tag;
                        if (g != null)
                        {
                            g.Select();
                        }
                    };
                    list.Add(it);
                }
            }

            // Fewer than three items leave the list empty while the method still returns true.
            // Example: four graphs of which two are background give two items, which are cleared.
            if (list.Count < 3)
            {
                list.Clear();
            }

            return true;
        }

        /// <summary>
        /// False with no graphs, true with more than one, and with a single graph true only if that
        /// graph is not DsChannel.
        /// </summary>
        public bool IsPossibleToCloseMenu()
        {
            if (this.Graphs == null || this.Graphs.Length == 0)
            {
                return false;
            }

            if (this.Graphs.Length > 1)
                return true;

            if (this.Graphs[0].m_Type != CGraphDescription.EType.DsChannel)
                return true;

            return false;
        }
    }
}
