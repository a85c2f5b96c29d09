// Stand-ins for the platform's WinForms dialogs: plain forms that carry the flags their callers
// read. The licence dialogs accept no key.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BaseTypes;

namespace ProgDvbNet
{
	public class ActivationForm : Form
	{
		/// <summary>
		/// Stays false: no key is accepted.
		/// </summary>
		public bool m_IsKeyAcepted;

		public ActivationForm(bool showTrial)
		{
		}

		public static void RegistrationDialog(IWin32Window owner, bool showTrial)
		{
			using (ActivationForm f = new ActivationForm(showTrial))
				f.ShowDialog(owner);
		}
	}

	public static class CD
	{
		public class ImportExportAllDataForm : Form
		{
		}

		public static class Registration
		{
			public static class UIOnlineActivation
			{
				/// <summary>
				/// Fails: no key is ever fetched or accepted.
				/// </summary>
				public static bool TryAutoupdateKey(IWin32Window owner)
				{
					return false;
				}
			}
		}
	}

	public class AudioVideoSettingsForm : Form
	{
		public bool m_bRestartRequest;

		public AudioVideoSettingsForm(bool fromProgTv, string startPage)
		{
		}
	}

	public class ChannelListsEditorForm : Form
	{
		public bool m_bChanged;

		public ChannelListsEditorForm(bool fromProgTv)
		{
		}
	}

	public class ModulesAndPluginsForm : Form
	{
	}

	public class ProgServiceStatusForm : Form
	{
		public ProgServiceStatusForm(List<Win.Scheduler.CRecordServiceStatus> list)
		{
		}
	}

	public class XmlTvChannelsRelationsForm : Form
	{
		public XmlTvChannelsRelationsForm(object parent, DeviceID device)
		{
		}
	}

	public class SimpleDeviceListForm : Form
	{
		public static bool ShowDiseqDialog(IWin32Window owner, bool isStartError)
		{
			using (SimpleDeviceListForm f = new SimpleDeviceListForm())
				return f.ShowDialog(owner) == DialogResult.OK;
		}
	}

	public class ScannerForm : Form
	{
		public static void Scan(IWin32Window owner, List<Providers.Provider> sources, bool modal)
		{
			using (ScannerForm f = new ScannerForm())
				f.ShowDialog(owner);
		}
	}

	public class DownloadingProgressForm : Form
	{
		/// <summary>
		/// Nothing is downloaded: the stand-ins make no network calls.
		/// </summary>
		public static void MyShowDialog(IWin32Window owner, List<ExchangeHub.Task> tasks, bool modal)
		{
			using (DownloadingProgressForm f = new DownloadingProgressForm())
				f.ShowDialog(owner);
		}
	}

	public class EditStringForm : Form
	{
		public string m_Text;

		/// <summary>
		/// Gives back the text entered, or null when the dialog is cancelled.
		/// </summary>
		public static string AskCustomPassword(IWin32Window owner, string caption, string password)
		{
			using (EditStringForm f = new EditStringForm { Text = caption })
				return f.ShowDialog(owner) == DialogResult.OK ? f.m_Text : null;
		}
	}

	public class EngineErrorReportDialog : Form
	{
		/// <summary>
		/// The engine's last error text, or null when it reports none.
		/// </summary>
		public static string GetErrorMessageText(IWin32Window owner)
		{
			return ProgDvbEngine.Engine.GetLastErrorText();
		}
	}

	public class DialogResultActionWithResult
	{
		public bool Result;
	}

	public static class PEWrapper
	{
		public class DialogOwner : IWin32Window
		{
			readonly IWin32Window m_Owner;

			public DialogOwner(IWin32Window owner)
			{
				m_Owner = owner;
			}

			public System.IntPtr Handle { get { return m_Owner.Handle; } }
		}
	}

	public static class TvSources
	{
		public class NetDiseqTreeComparerDialogs
		{
			public readonly IWin32Window m_Owner;

			public NetDiseqTreeComparerDialogs(IWin32Window owner)
			{
				m_Owner = owner;
			}
		}
	}

	/// <summary>
	/// Closes the platform's non-modal forms, for instance before a scan.
	/// </summary>
	public class NotModalFormManager
	{
		public static readonly NotModalFormManager _m = new NotModalFormManager();

		public void CloseAllForms()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !f.Modal).ToList())
				f.Close();
		}
	}
}
