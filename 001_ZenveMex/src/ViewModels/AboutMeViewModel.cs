/*
 * Builds the About box data once, at construction: edition text, version caption, registration
 * status, title, author, e-mail and site. The values come from global engine info and the
 * customization settings, and each customization lookup passes a fixed default string.
 */
using ProgDvbCommon;
using P = ProgDvbNet;
using System.Windows;
using ZenveMex.Models;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    class AboutMeViewModel : BaseViewModel
    {
        public AboutMeViewModel()
        {
            Data = new AboutMeModel();
            Load();
        }

        private void AddItem(string name, string version)
        {
            EngineComponentItem item = new EngineComponentItem { Name = name, Version = version };
            Data.Items.Add(item);
        }

        private void Load()
        {
            string s = P.GlobalResources.m_AboutEngine.m_ExtName;
            // Non-release engines get TEST appended to the edition name, joined by ". " only when
            // a name exists. An empty name gives TEST; a name X gives X. TEST.
            if (!P.GlobalResources.m_AboutEngine.m_bRelease)
            {
                if (s.Length > 0) s += ". ";
                s += "TEST";
            }

            Data.Edition = s;
            Data.Caption +=
                AppVersion.Get();
            Data.VersionState = P.GlobalResources.GetRegistrationStatus(true);
            // The fixed English title has its product name replaced by the customized application
            // name.
            Data.Title = "About ProgDVB".Replace("ProgDVB", P.Customization._m.ApplicationName);
            Data.Caption = P.Customization._m.ApplicationName + " " + AppVersion.Get();
            Data.Author = P.Loc.GetWpfString("AboutMe.Author") + " " + P.Customization._m.GetString(P.Customization.EStrings.Author, "Media Vendor");
            Data.EMail = P.Customization._m.GetString(P.Customization.EStrings.EMail, "mailto:support@media-vendor.example");
            Data.Site = P.Customization._m.GetString(P.Customization.EStrings.Site, "https://www.media-vendor.example");
        }

        #region Properties

        public AboutMeModel Data
        {
            get;
            private set;
        }

        #endregion
    }
}
