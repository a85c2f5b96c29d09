/*
 * Data classes for channel text, LCD fields and sub-channel URLs, plus one builder.
 * SubChannelsUrlCollection reads the engine's flat URL list into m_SubChannels, and MakeTree then
 * nests it by m_Level, removing each child from the list that held it. m_Current is chosen before
 * nesting, so it still refers to the current item after that item moves into a parent's m_Childs.
 * IsMoreOneItemPressent walks the finished tree to tell whether there is more than one choice.
 */
namespace ProgDvbEngine
{
    using BaseTypes;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class LcdSomeFields
    {
        public string m_Text;
        public DateTime m_UtcTime;
        public TimeSpan m_Duration;
    }

    /// <summary>
    /// Only MakeTree sets m_Childs and m_Owner: a leaf keeps m_Childs null, and a top-level item
    /// keeps m_Owner null.
    /// </summary>
    public class SubChannelUrl
    {
        public byte m_ID;
        public string m_Caption;
        public string m_Url;
        public bool m_IsSupportedForPlayback;
        public bool m_IsRecordOverDownload;
        public bool m_Is3D;
        public bool m_IsRadio;
        public int m_BitrateBPS;
        public int m_VideoWidth;
        public int m_VideoHeight;
        public EBandwidthAlias m_BandwidthAlias;
        public string m_TransportFormat;
        public string m_RecordExt;
        public int m_Level;
        public ESubChannelUrlLinkType m_LinkType;
        public List<SubChannelUrl> m_Childs;
        public SubChannelUrl m_Owner;
        public int m_GuiTag;
    }

    public class SubChannelsUrlCollection
    {
        public List<SubChannelUrl> m_SubChannels;
        public SubChannelUrl m_Current;
        public string m_M3uUrl;

        /// <summary>
        /// Reads the engine's list (SSubChannelUrlCollecttion, packed): i32 count@0; i32 current
        /// index@4 (-1 = none); w[1000] M3U URL@8; then count items of 2482 bytes from @2008:
        /// u8 ID@0; u8 supported@1; u8 record over download@2; u8 3D@3; u8 radio@4;
        /// u8 bandwidth@5; i32 level@6; i32 bitrate@10; i32 width@14; i32 height@18;
        /// w[200] caption@22; w[1000] URL@422; w[20] transport format@2422; w[10] record
        /// extension@2462. The flat list, ordered by level, is then made into a tree.
        /// </summary>
        internal unsafe SubChannelsUrlCollection(SSubChannelUrlCollecttion* s)
        {
            byte* b = (byte*)s;
            int count = *(int*)b;
            int current = *(int*)(b + 4);
            m_M3uUrl = new string((char*)(b + 8));
            m_SubChannels = new List<SubChannelUrl>();
            for (int i = 0; i < count; i++)
            {
                byte* it = b + 2008 + i * 2482;
                SubChannelUrl u = new SubChannelUrl();
                u.m_ID = it[0];
                u.m_IsSupportedForPlayback = it[1] != 0;
                u.m_IsRecordOverDownload = it[2] != 0;
                u.m_Is3D = it[3] != 0;
                u.m_IsRadio = it[4] != 0;
                u.m_BandwidthAlias = (EBandwidthAlias)it[5];
                u.m_Level = *(int*)(it + 6);
                u.m_BitrateBPS = *(int*)(it + 10);
                u.m_VideoWidth = *(int*)(it + 14);
                u.m_VideoHeight = *(int*)(it + 18);
                u.m_Caption = new string((char*)(it + 22));
                u.m_Url = new string((char*)(it + 422));
                u.m_TransportFormat = new string((char*)(it + 2422));
                u.m_RecordExt = new string((char*)(it + 2462));
                m_SubChannels.Add(u);
                // Any index that matches no item leaves m_Current null, not only -1.
                if (i == current) m_Current = u;
            }
            MakeTree(m_SubChannels);
        }

        /// <summary>
        /// Two or more top-level items count as a choice, and none means no choice. With exactly
        /// one item, the answer depends on whether that item's chain of single children branches
        /// somewhere below it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsMoreOneItemPressent()
        {
            if (this.m_SubChannels.Count > 1)
            {
                return true;
            }
            if (this.m_SubChannels.Count == 0)
            {
                return false;
            }
            return this.IsMoreOneItemPressent(this.m_SubChannels[0]);
        }

        /// <summary>
        /// Follows first children downward while each node has exactly one child. It returns true
        /// at the first node with two or more children, and false when a node's m_Childs is empty
        /// or null. For a root with one child that has three children, the loop steps down once and
        /// then returns true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsMoreOneItemPressent(SubChannelUrl c)
        {
            List<SubChannelUrl> childs = c.m_Childs;
            while (childs != null)
            {
                if (childs.Count == 0)
                {
                    return false;
                }
                if (c.m_Childs.Count > 1)
                {
                    return true;
                }
                c = c.m_Childs[0];
                childs = c.m_Childs;
            }
            return false;
        }

        /// <summary>
        /// For each item whose next item is deeper, this creates m_Childs and moves every following
        /// item with a greater level into it. It stops at the first item at the same or a shallower
        /// level, or at the end of the list, and then nests those children the same way. Levels
        /// 0,1,2,1,0 become one root holding a level-1 item (with the level-2 item as its child)
        /// and a second level-1 item, followed by a second root.
        /// </summary>
        private static void MakeTree(List<SubChannelUrl> nodes)
        {
            int index = 0;
            if (0 < (nodes.Count - 1))
            {
                do
                {
                    int num2;
                    int level = nodes[index].m_Level;
                    if (level < nodes[index + 1].m_Level)
                    {
                        nodes[index].m_Childs = new List<SubChannelUrl>();
                        num2 = index + 1;
                        if ((index + 1) < nodes.Count)
                        {
                            while (nodes[num2].m_Level > level)
                            {
                                nodes[index].m_Childs.Add(nodes[num2]);
                                nodes[num2].m_Owner = nodes[index];
                                // Removing an item shifts the next one into num2, so num2 never
                                // advances; the break stops the scan once the list runs out.
                                nodes.RemoveAt(num2);
                                if (num2 >= nodes.Count)
                                {
                                    break;
                                }
                            }
                        }
                        MakeTree(nodes[index].m_Childs);
                    }
                    index++;
                }
                while (index < (nodes.Count - 1));
            }
        }
    }

    public class ChannelTextInfo
    {
        public string m_Name;
        public string m_Genre;
        public string m_WebSite;
        public string m_Description;
        public int m_BitrateBPS;
        public bool m_bAudioPresent;
        public bool m_bVideoPresent;
        public bool m_bFirstMarkOnChannel;
        public bool m_bTimeShiftOverNetModule;
        public long m_ContectSize;
        public TimeSpan m_ContectDuration;
        public CGraph m_GraphID;
        public Channel m_Channel;

        /// <summary>
        /// True when either a content size or a duration is known; an item with size 0 and zero
        /// duration is not a clip.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsClip()
        {
            return ((this.m_ContectSize != 0L) || (this.m_ContectDuration != TimeSpan.Zero));
        }
    }
}
