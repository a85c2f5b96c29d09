/*
 * Static helpers for moving through a channel list in which some rows are group headers
 * (ShowHeader true) that can never be selected. CalcListCanMove works on the view-model collection
 * and reports whether any selectable row lies above or below a given index. DoUpDownMove works on
 * a ListBox instead: it turns cursor and page keys into a new SelectedIndex, using FindUpIndex and
 * FindDownIndex to step over header rows and to wrap or stop at the ends.
 */
using ProgDvbNet;
using ZenveMex.ViewModels.EPG;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace ZenveMex
{
     class EpgCommonFunctions
    {
        /// <summary>
        /// Each output is true only when at least one non-header row lies strictly before (up) or
        /// after (down) SelectedChannelIndex, and an empty list gives false for both. Example: rows
        /// [header, A, B] with index 1 give CanMoveUp false and CanMoveDown true.
        /// </summary>
        public static void CalcListCanMove(ObservableCollection<EpgChannelViewModel> ChannelList, int SelectedChannelIndex, out bool CanMoveUp, out bool CanMoveDown)
        {
         
            if (ChannelList.Count > 0)
            {
                bool bCalc = false;

                for (int i = SelectedChannelIndex - 1; i >= 0; i -= 1)
                {
                    if (ChannelList[i].ShowHeader == false)
                    {
                        bCalc = true;
                        break;
                    }
                }

                CanMoveUp = bCalc;

                bCalc = false;

                for (int i = SelectedChannelIndex + 1; i < ChannelList.Count; i++)
                {
                    if (ChannelList[i].ShowHeader == false)
                    {
                        bCalc = true;
                        break;
                    }
                }

                CanMoveDown = bCalc;
            }
            else
            {
                CanMoveUp = false;
                CanMoveDown = false;
            }

   
        }

        static bool IsHeaderItem(System.Windows.Controls.ListBox lv, int current)
        {
           // Items that are not EpgChannelViewModel count as selectable rows.
           return lv.Items[current] is EpgChannelViewModel && ((EpgChannelViewModel)lv.Items[current]).ShowHeader;
        }

        /// <summary>
        /// Scans forward from current+1 and returns the first non-header index, or -1 if there is
        /// none; passing -1 yields the first selectable row.
        /// </summary>
        static int FindDownIndex(System.Windows.Controls.ListBox lv, int current)
        {
            current++;
            for (; current < lv.Items.Count; current++)
            {
                if (IsHeaderItem(lv, current) == false) return current;
            }

            return -1;
        }

        /// <summary>
        /// Scans backward from current-1 and returns -1 if it finds nothing; passing Items.Count
        /// yields the last selectable row.
        /// </summary>
        static int FindUpIndex(System.Windows.Controls.ListBox lv, int current)
        {
            current--;
            for (; current >= 0; current--)
            {
                if (IsHeaderItem(lv, current) == false) return current;
            }

            return -1;
        }


        /// <summary>
        /// Returns true for the four cursor and page keys even when the selection does not change,
        /// and false for any other key so the caller can handle it.
        /// </summary>
        public static bool DoUpDownMove(System.Windows.Controls.ListBox lv, COSDManager.EKeys key)
        {
            switch (key)
            {
                case COSDManager.EKeys.CursorUp:
                case COSDManager.EKeys.PageUp:
                    {
                        // A page move is ten single steps over selectable rows, not ten raw
                        // indices.
                        int cnt = (key == COSDManager.EKeys.CursorUp) ? 1 : 10;
                        // bIn records whether this call has already moved at least once, and that
                        // decides between wrapping and stopping at the top.
                        bool bIn = false;

                        int newIndex = lv.SelectedIndex;

                        while (cnt > 0)
                        {
                            newIndex = FindUpIndex(lv, newIndex);

                            if (newIndex >= 0)
                            {
                                bIn = true;
                            }
                            else if (bIn == false)
                            {
                                // There is no selectable row above the starting one, so the
                                // selection wraps to the last selectable row. Example: rows
                                // [header, A, B, header, C] with A selected, and CursorUp selects
                                // C.
                                newIndex = FindUpIndex(lv, lv.Items.Count);
                            }
                            else
                            {
                                // A PageUp that has already moved and then hits the top stops on
                                // the first selectable row. With the rows above, a PageUp from B
                                // ends on A.
                                newIndex = FindDownIndex(lv, -1);
                            }

                            cnt--;
                        }


                        // A value of -1 means the list has no selectable row, so the selection is
                        // left as it was.
                        if (newIndex >= 0)
                            lv.SelectedIndex = newIndex;

                        return true;
                    }
                    
                case COSDManager.EKeys.CursorDown:
                case COSDManager.EKeys.PageDown:
                    {
                        int cnt = (key == COSDManager.EKeys.CursorDown) ? 1 : 10;
                        bool bIn = false;

                        int newIndex = lv.SelectedIndex;

                        while (cnt > 0)
                        {
                            newIndex = FindDownIndex(lv, newIndex);

                            if (newIndex >= 0)
                            {
                                bIn = true;
                            }
                            else if (bIn == false)
                            {
                                // There is no selectable row below the starting one, so the
                                // selection wraps to the first selectable row.
                                newIndex = FindDownIndex(lv, -1);
                            }
                            else
                            {
                                // A PageDown that has already moved and then hits the bottom stays
                                // on the last selectable row.
                                newIndex = FindUpIndex(lv, lv.Items.Count);
                            }

                            cnt--;
                        }

                        if (newIndex >= 0)
                            lv.SelectedIndex = newIndex;
                        return true;

                    }
                default:
                    break;
            }

            return false;
        }
        
    }
}
