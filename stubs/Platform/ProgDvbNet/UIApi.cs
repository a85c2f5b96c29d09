// Stand-in for the platform's link to the UI: the UI registers its video viewer (IUIApi) and its
// popup manager (IOSDManager) here, and the platform stand-ins hand their calls on to them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;
using ProgDvbCommon.MultiChannel;
using ProgDvbEngine;
using ProgDvbNet.Actions;

namespace ProgDvbNet
{
	public enum EMainFormMode
	{
		Normal = 0, Window = Normal, WindowedMode = Normal,
		Fullscreen = 1, FullscreenMode = Fullscreen,
		Module = 2,
	}

	public enum EKMPreviewResult
	{
		km_NotProcessed_SetSelfFocus,
		km_IsProcessedWillNotChangeFocus,
	}

	/// <summary>
	/// What the platform asks of the UI's main view; the UI's video viewer implements it.
	/// </summary>
	public interface IUIApi
	{
		void SetWindowMode(EMainFormMode windowmode);
		void SelectCurrentChannel();
		bool ActionList_DoReminder(Win.Scheduler.SReminderParams param);
		CGraph ActionList_GetCurrentGraph();
		Size ActionList_GetVideoPanelSize();
		EMainFormMode ActionList_GetMainWindowMode();
		bool ActionList_IsPressentGraphForChannel(ChannelID id, bool bSetFocusIfFound);
		void ActionList_OnSubtitleChangeStatus();
		void ActionList_PipRealization(EPipToggleMode mode);
		void ActionList_PlaybackFileName(string fname);
		void ActionList_SelectChannelInTree(ChList.Node node);
		bool ActionList_SetMainWindowMode(EMainFormMode mode);
		void ActionList_UpdateControlsState();
		void ActionList_ShowGuiChannelList();
		void ActionList_ShowGuiEpg();
		CGraph ActionList_SetChannel(UIApi.CSetChannelParams chParams);
		void ActionList_WaitCursorOn(bool searchMode, bool on);
		bool ActionList_Exit();
		bool ActionList_SetSuspendState(PowerState ps);
		IWin32Window ActionList_GetDialogParent();
		ISyncController ActionList_GetSyncController();
		void ActionList_RestoreFromMinizidIfNeed();
		void ActionList_ResetFocus(IntPtr wnd, Point screen_point);
		void ActionList_Scanner(List<Providers.Provider> diseqItemsList);
		void ActionList_UpdateApplicationCaption(Channel ch, string fname);
		bool ActionList_StopEngineBeforePowerOff();
		bool ActionList_ShowStartRecordOSD(bool isSnapShort, Channel channel, string filename);
		bool ActionList_CheckAndShowLimitMessage();
		bool ActionList_ShowOptionsDialog(string s);
		bool ActionList_ClipDownloadDialog();
	}

	/// <summary>
	/// The UI's on-screen popups, as the action list drives them; the UI's popup manager
	/// implements it.
	/// </summary>
	public interface IOSDManager
	{
		bool Actions_IsDialogPressent(COSDManager.EDialogType type);
		bool Actions_IsNeedThisKey(COSDManager.EKeys key);
		bool Actions_ShowVolume(CAction act);
		bool Actions_ShowTimeShift(CAction act);
		bool Actions_ShowChanneList(CAction act);
		bool Actions_ShowMainDialog(CAction act);
		bool Actions_ShowZoom(CAction act);
		void Actions_Zoom(CAction act);
		bool Actions_Teletext(CAction act);
		void Actions_RefreshSmallMenuIfOpened(CAction act);
		void Actions_EnableSubtitles(bool en);
		bool Actions_SendRcKey(COSDManager.EKeys key);
		void Actions_Cancel();
		bool Actions_Info(CAction act, bool isRecordMode);
		void Actions_Epg(CAction act, bool osd);
		void Actions_ShowGlobalNumberMode(COSDManager.EKeys Key);
		bool Actions_ShowEqualizerPanel(CAction act);
		void Actions_Scheduler(CAction act);
		void Actions_ExitConfirmation(bool b, CAction act, out bool skipEvent);
	}

	/// <summary>
	/// The UI's channel panel.
	/// </summary>
	public interface IChannelsManagement
	{
		void ShowChannels();
		void HideChannels();
	}

	/// <summary>
	/// The UI's say on keyboard and mouse events that reach windows it does not own.
	/// </summary>
	public interface IKMPreview
	{
		EKMPreviewResult KMPreview_KeyboardKey(IntPtr wnd, Keys key);
		EKMPreviewResult KMPreview_MouseEvent(IntPtr wnd, Point mousePoint, MouseButtons mb, int wheelDelta);
	}

	public static class UIApi
	{
		public static IUIApi _m;
		public static IOSDManager m_pOsdManager;

		/// <summary>
		/// What to open: a channel of the lists by its ID, or a channel given whole.
		/// </summary>
		public class CSetChannelParams
		{
			public ChannelID m_ChannelID;
			public ESetChildChannelMode m_Mode = ESetChildChannelMode.Normal;
			public Channel m_CustomChannel;
			public ChList.Node m_Node;
			public bool m_bNeedSelectTreeList;
			public DateTime m_UtcStartTime;

			public CSetChannelParams(ChannelID id)
			{
				m_ChannelID = id;
			}

			public CSetChannelParams(ChannelID id, ESetChildChannelMode mode)
			{
				m_ChannelID = id;
				m_Mode = mode;
			}
		}
	}
}
