/*
 * Builds a submenu of the languages found in the EPG data for the view model's channels, letting
 * the user pick the main storage's default language. RefreshItems takes the view model's channels
 * and reads the language table for them from the main storage. It sorts the languages by display
 * name, checks the one matching the current default and numbers the first nine as hotkeys.
 * Choosing an item stores its language as the new default and asks the view model to refresh for
 * the change.
 */
using System.Collections.Generic;
using BaseTypes;
using ChList;
using EPG;
using EPG.Data;
using ProgDvbNet;
using ZenveMex.Common;
using ZenveMex.ViewModels;

namespace ZenveMex
{
    internal class LanguageMenuItemModel : MenuItemModel
    {
        EPGViewModel _epgViewModel;

        public LanguageMenuItemModel(EPGViewModel vm)
        {
            this._epgViewModel = vm;
            this.Header = Loc.GetWpfString("EpgLocal.Language");
            this.Hotkey = 2;
        }

        /// <summary>
        /// Sorts languages by the same GetName(-1) text that the item headers show, so the menu
        /// reads in display order.
        /// </summary>
        int ILanguageComparer_Compare(LanguageID x, LanguageID y)
        {
            return x.GetName(-1).CompareTo(y.GetName(-1));
        }

        /// <summary>
        /// Returns the listed entry that matches the current default. If none matches, it returns
        /// the first entry of the sorted list. For an empty list it returns currentLng itself, so
        /// it never indexes an empty list.
        /// </summary>
        virtual protected LanguageID GetDefaultLanguage(List<LanguageID> alLanguages, LanguageID currentLng)
        {
            foreach (LanguageID l in alLanguages)
            {
                if (l.Compare(currentLng))
                {
                    return l;
                }
            }

            if (alLanguages.Count > 0)
            {
                return alLanguages[0];
            }
            else
            {
                return currentLng;
            }
        }

        public void RefreshItems()
        {
            this.ChildItems.Clear();
            List<EpgChannel> adjustedAllChannels = null;
            if (_epgViewModel != null)
            {
                adjustedAllChannels = _epgViewModel.GetChannelsOrNull();
            }
            // With no view model or no channels, the submenu stays empty after the Clear above.
            if (null != adjustedAllChannels)
            {
                Dictionary<uint, int> LanguageList = EpgInstance.MainStorage.GetLanguageList2(adjustedAllChannels);
                List<LanguageID> alLanguages = new List<LanguageID>();
                // Only the table's keys, the language codes, are used; its int values are ignored
                // here.
                foreach (uint l in LanguageList.Keys)
                {
                    alLanguages.Add(new LanguageID(l));
                }
                alLanguages.Sort(ILanguageComparer_Compare);
                LanguageID currentLng = GetDefaultLanguage(alLanguages, EpgInstance.MainStorage.MainBaseDefaultLanguage);
                int hk = 1;
                foreach (LanguageID lng in alLanguages)
                {
                    MenuItemModel item = new MenuItemModel();
                    item.Header = lng.GetName(-1);
                    item.Tag = lng;
                    item.Hotkey = hk > 9 ? -1 : hk++;
                    // A language with no name keeps its hotkey and is shown under a localized
                    // unknown label.
                    if (string.IsNullOrEmpty(item.Header))
                    {
                        item.Header = Loc.GetString("EPG_unknown");
                    }
                    // Compared by id rather than by reference. If the stored default is not in the
                    // list, GetDefaultLanguage returned the first sorted entry, so that entry is
                    // the one checked.
                    if (lng.GetLanguageID() == currentLng.GetLanguageID())
                    {
                        item.IsChecked = true;
                    }
                    item.Action = () =>
                    {
                        EpgInstance.MainStorage.MainBaseDefaultLanguage = (LanguageID)item.Tag;
                        _epgViewModel.RefreshItemsAfterLanguageChange();
                    };

                    this.ChildItems.Add(item);
                }
            }
        }
    }
}
