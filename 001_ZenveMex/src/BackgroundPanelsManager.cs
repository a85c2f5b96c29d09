/*
 * Keeps a list of background channel state panels, one per added graph, plus a lazily created
 * DockPanel that stretches both ways. Adding a graph builds its panel and moves focus to it.
 * Lookup and focus match panels by CGraph equality. When the last panel is removed, the cached
 * DockPanel reference is dropped, so the next GetBackgroundPanel(true) creates a new one.
 */
using ProgDvbEngine;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace ZenveMex
{
    public class BackgroundPanelsManager
    {
        public List<Views.BackGroundChannelStatePanel> BackGroundPanels = new List<Views.BackGroundChannelStatePanel>();
        private DockPanel _backgroundPanel = null;

        /// <summary>
        /// With false it returns the cached panel, or null, and never creates one. With true it
        /// builds the panel once and returns that same instance until RemoveBackgroundRecordsPanel
        /// clears it.
        /// </summary>
        public DockPanel GetBackgroundPanel(bool createIfNotFounded)
        {
            if (createIfNotFounded)
            {
                if (_backgroundPanel == null)
                {
                    var dp = new DockPanel()
                    {
                        Name = "BackgroundPanel",
                        VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch
                    };
                    _backgroundPanel = dp;
                }
            }

            return _backgroundPanel;
        }

        /// <summary>
        /// Clears only the cached reference. The DockPanel object itself is not touched here.
        /// </summary>
        private void RemoveBackgroundRecordsPanel()
        {
            if (GetBackgroundPanel(false) != null)
            {
                _backgroundPanel = null;
            }
        }

        public void AddGraph(CGraphDescription descr)
        {
            // The panel is built from the graph's ID and caption and is given this manager.
            Views.BackGroundChannelStatePanel bgItem = new Views.BackGroundChannelStatePanel(descr.m_ID, descr.m_Caption, this);
            BackGroundPanels.Add(bgItem);
            // Focus moves to the new panel, and every other panel is unfocused.
            SetFocus(descr.m_ID);
        }

        /// <summary>
        /// Linear search in insertion order. If several panels hold equal graphs, the earliest
        /// added one is returned.
        /// </summary>
        public Views.BackGroundChannelStatePanel FindBgChannelPanel(CGraph graph)
        {
            foreach (var bgpanel in BackGroundPanels)
                if (bgpanel.graph.Equals(graph))
                    return bgpanel;
            return null;
        }

        /// <summary>
        /// A graph with no panel is ignored.
        /// </summary>
        public void RemoveGraph(CGraph graphID)
        {
            Views.BackGroundChannelStatePanel bgp = FindBgChannelPanel(graphID);
            if (bgp == null)
                return;
            BackGroundPanels.Remove(bgp);
            if (BackGroundPanels.Count == 0)       // после удаления никого ничего не осталось
            {
                if (GetBackgroundPanel(false) != null)
                {
                    RemoveBackgroundRecordsPanel();
                }
            }
        }

        /// <summary>
        /// Every panel is told its focus state. Passing a graph that has no panel unfocuses them
        /// all.
        /// </summary>
        public void SetFocus(CGraph graph)
        {
            foreach (var bgpanel in BackGroundPanels)
                bgpanel.SetFocus(bgpanel.graph.Equals(graph));
        }

        /// <summary>
        /// Returns CGraph.GetInvalid() when no panel has focus.
        /// </summary>
        public CGraph GetFocused()
        {
            // Returns the first focused panel's graph in list order.
            foreach (var bgpanel in BackGroundPanels)
                if (bgpanel.IsPanelFocused())
                    return bgpanel.graph;
            return CGraph.GetInvalid();
        }

        public void Timer_PerSecond()
        {
            foreach (var bgPanel in BackGroundPanels)
                bgPanel.UpdatePanelStatus();
        }
    }
}
