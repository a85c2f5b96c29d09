/*
 * Builds the about and splash data once: the constructor creates an AboutMeModel and fills it from
 * GlobalResources.m_AboutEngine and Customization._m. GetRegistrationStatus is static and can be
 * used without an instance.
 */
using ZenveMex.Models;
using ProgDvbNet;
using ZenveMex.Common;


namespace ZenveMex.ViewModels
{
    class SplashViewModel : BaseViewModel
    {
        private AboutMeModel model;

        public SplashViewModel()
        {
            model = new AboutMeModel();
            Load();
        }

        public AboutMeModel Data
        {
            get
            {
                return model;
            }
        }

        /// <summary>
        /// Registered, trial with the days left, or invalid licence each produce text. Any other
        /// state, or an exception while reading the state, gives an empty string.
        /// </summary>
        public static string GetRegistrationStatus()
        {
            string status = "";

            try
            {
                switch (GlobalResources.m_AboutEngine.m_RegistrationState)
                {
                case ProgDvbEngine.ERegistrationState.Registred:
                    status = "Registered";
                    break;

                case ProgDvbEngine.ERegistrationState.Trial:
                    // For example, 14 trial days give Trial - 14 days left.
                    status = string.Format("Trial - {0} days left", GlobalResources.m_AboutEngine.m_TrialDays);
                    break;

                case ProgDvbEngine.ERegistrationState.InvalidKey:
                    status = "Invalid license";
                    break;
                }
            }
            catch {  }

            return status;
        }

        private void Load()
        {
            string edition = GlobalResources.m_AboutEngine.m_ExtName;
            // Non-release builds get TEST appended: edition Pro becomes Pro. TEST, and an empty
            // edition becomes just TEST.
            if (!GlobalResources.m_AboutEngine.m_bRelease)
            {
                if (edition.Length > 0) 
                    edition += ". ";
                
                edition += "TEST";
            }

            model.Edition = edition;

            // Caption and VersionState set here are replaced further down; the final values are
            // the application name with the version and the registration status.
            model.Caption += ProgDvbCommon.AppVersion.Get();
            model.VersionState = "Test version";

            model.VersionState = GetRegistrationStatus();
            
            // Title puts the customized application name in place of the placeholder word. Author,
            // e-mail and site fall back to the literal defaults when the customization has no
            // string for them.
            model.Title = "About TvApp".Replace("TvApp", Customization._m.ApplicationName);             
            model.Caption = Customization._m.ApplicationName + " " + ProgDvbCommon.AppVersion.Get(); 
            model.Author = Customization._m.GetString(Customization.EStrings.esAuthor, "Vendor Team");
            model.EMail = Customization._m.GetString(Customization.EStrings.esEMail, "mailto:support@vendor.example");
            model.Site = Customization._m.GetString(Customization.EStrings.esSite, "https://www.vendor.example");
        }
    }
}
