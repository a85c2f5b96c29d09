/*
 * Exposes the engine to managed code. It holds static callback fields that the host assigns to
 * receive engine notifications, thin wrappers that forward stop, state and channel queries to
 * Module1, and helpers for window ownership, the plugins menu and version text. A host registers
 * an IActionListInfo through SetActionListInfo, and the command-window parser then passes each
 * slash-separated command-line switch to its ExecCmdLine. TrackPopupMenu raises
 * m_ShowWindowCounter while its menu is open, and IsEngineWindowsShow reads that counter.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;

namespace ProgDvbEngine
{
	//--------------------------------------------------------

	// информация о приложении которое в данный момент осуществляет управление прог двб

	public interface IActionListInfo
	{
		/// <summary>
		/// U1 marshals the bool return as a single byte for native callers.
		/// </summary>
		[return: MarshalAs (UnmanagedType.U1)]  bool SendRemoteControlKey( string Keys ); // с помощью пульта или клавиатуры
		/// <summary>
		/// ParseCommandLine calls this once per switch, with the first ':' of the switch replaced
		/// by '@'. For an external call that has no switch, it passes an empty string.
		/// </summary>
		int ExecCmdLine( string Cmd );
	}

	#region Engine

	public partial struct Engine
	{
		//! инициализация событий для сообщения об основных изменениях

		internal static IActionListInfo m_pActionListInfo = null;
		/// <summary>
		/// TrackPopupMenu raises this while a menu is being tracked. While it is above zero,
		/// IsEngineWindowsShow returns true for any window.
		/// </summary>
		internal static int m_ShowWindowCounter = 0;
		/// <summary>
		/// The walk in IsEngineWindowsShow stops here and returns false. It starts as IntPtr.Zero,
		/// which the walk never reaches, until it is assigned.
		/// </summary>
		internal static IntPtr m_MainWindow = new System.IntPtr();
		internal static BaseTypes.ISyncController m_pSyncControl = null;

		/// <summary>
		/// Each On... member is a plain delegate field, not an event. Assigning one replaces any
		/// earlier handler, and it stays null until the host sets it.
		/// </summary>
		public delegate void CAfterChannelOfFileChange(  CGraph graph, Channel ch, string fname, [MarshalAs (UnmanagedType.U1)] bool is_file  ); 
		public static CAfterChannelOfFileChange OnAfterChannelChange;
		public delegate void CSimpleGraphEvent( CGraph graph );
		public static CSimpleGraphEvent OnFilePlaybackFinish;
		public static CSimpleGraphEvent OnAfterRenderInit;
		public static CSimpleGraphEvent OnAfterChangeCurrentGraph;
		public static EventHandler OnUpdateMuteAndVolume;
		public delegate void CRecordStatusUpdate( CGraph graph, CRecord.CRecordProcessID id, int scheduler_action, [MarshalAs (UnmanagedType.U1)] bool started  ); 
		public static CRecordStatusUpdate OnRecordStatusUpdate;
		public delegate ArrayList CGetChannelList( ESubListType p0  ); 
		public static CGetChannelList OnGetChannelList;
		public delegate void CReceiveChannelList( List<Channel> p0  ); 
		public static CReceiveChannelList OnReceiveChannelList;
		[return: MarshalAs (UnmanagedType.U1)]
		public delegate bool COnChannelChange( BaseTypes.ChannelID ch   ); 
		public static COnChannelChange OnChannelChange;
		public delegate void COnPlayTimePmtParserChannelUpdate( CGraph graph, Channel channel, [MarshalAs (UnmanagedType.U1)] bool firstScanAfterSid0, ChannelID oldChannelID  ); 
		public static COnPlayTimePmtParserChannelUpdate OnPlayTimePmtParserChannelUpdate;
		public delegate void CPatParserSidListReceive( BaseTypes.DeviceID graph, Channel base_channel, Dictionary<int, int> list  ); 
		public static CPatParserSidListReceive OnPatParserSidListReceive;
		public static CReceiveChannelList OnPatReceiveScannedChannels;
		public delegate void CUpdateTunerState( DeviceID p0, CSignalInfo p1  ); 
		public static CUpdateTunerState OnUpdateTunerState;
		public delegate void CUpdateSubChannelsUrls( CGraph gr, SubChannelsUrlCollection p1  ); 
		public static CUpdateSubChannelsUrls OnUpdateSubChannelsUrls;
		public delegate void CSimpleEvent( );
		public static CSimpleEvent OnEngineRestart;
		public static CSimpleEvent OnEngineLostConnection;
		public delegate void CScannerEvent( [MarshalAs (UnmanagedType.U1)] bool is_lock  ); 
		public static CScannerEvent OnScannerEvent;
		public delegate void CRequestPositionerDelay( TimeSpan s  ); 
		public static CRequestPositionerDelay OnRequestPositionerDelay;
		public delegate void CMosaicImageReceive( Mosaic.EResult result, ChannelID ch, Bitmap p2  ); 
		public static CMosaicImageReceive OnMosaicImageReceive;
		[return: MarshalAs (UnmanagedType.U1)]
		public delegate bool CRequstLcdInfo( CGraph graph, LcdSomeFields lcd  ); 
		public static CRequstLcdInfo OnRequstLcdInfo;
		public static CSimpleGraphEvent OnTimeShiftOverfill;
		public delegate void CSecondScreenChanged( CGraph graph, Rectangle rect  ); 
		public static CSecondScreenChanged OnSecondScreenChanged;
		public delegate void COnChannelInformationFromStream( ChannelTextInfo p0  ); 
		public static COnChannelInformationFromStream OnChannelInformationFromStream;
		[return: MarshalAs (UnmanagedType.U1)]
		public delegate bool COnAskAccessAuthentication( Channel ch, string s ); 
		public static COnAskAccessAuthentication OnAskAccessAuthentication;
		public delegate void COnUpdateDynamicUrl( Channel ch, CGraph grID  ); 
		public static COnUpdateDynamicUrl OnUpdateDynamicUrl;

		//-----------------------------------------------------------

		public static void SetActionListInfo( IActionListInfo al ) { m_pActionListInfo = al; }
		/// <summary>
		/// Returns null until SetActionListInfo has been called, which is why ParseCommandLine
		/// checks it before each use.
		/// </summary>
		public static IActionListInfo GetActionListInfo() { return  m_pActionListInfo; }

		//-----------------------------------------------------------

		public delegate int CExecActionListItem( string s );

		public static void Stop()
		{
			Module1.Engine_Stop();
		}

		//! смена состояния приложения

		[return: MarshalAs (UnmanagedType.U1)]
		public static bool ChangingApplicationState( EApplicationState2 state ) 
		{
			// The conversion to the native enum is by numeric value, so EApplicationState2 must
			// keep the same numbers as the native enum, starting with Suspend = 1.
			return Module1.Engine_ChangingApplicationState( (EApplicationState.EEnum)state );
		}

		//-----------------------------------------------------------

		public delegate ArrayList CGetActionListItems();

		//-----------------------------------------------------------

		//! устанавливает подканал

		[return: MarshalAs (UnmanagedType.U1)]
		public static bool SetSubChannel( CGraph graph, string url )
		{
			return false;
		}

		//===========================================================

		//! возвращает информацию о канале, который в настоящее время выбран

		public static Channel GetCurrentChannel()
		{
			unsafe
			{
				// A null pointer from the engine gives null here; otherwise a Channel is built
				// from the native record.
				ChListFormat.TChannelInfoStruct* p = (ChListFormat.TChannelInfoStruct*)Module1.Engine_GetCurrentChannel(0);
				if ( p == null ) return null;
				return new Channel(p);
			}
		}


		//===========================================================

		//! освобождение памяти, диактивация ActiveX, освобождение интерфейсов

		[return: MarshalAs (UnmanagedType.U1)]
		public static bool Finalization()
		{
			return Module1.Engine_Finalization();
		}

		//! был ли вызван метод Start

		[return: MarshalAs (UnmanagedType.U1)]
		public static bool IsStarted()
		{
			return Module1.Engine_IsStarted();
		}

		[return: MarshalAs (UnmanagedType.U1)]
		public static bool TrackPopupMenu( IntPtr wnd, int x, int y )
		{
			unsafe
			{
				// Returns false and shows nothing when the engine has no plugins menu.
				HMENU__* menu = Module1.Engine_GetPluginsMenu();
				if ( menu == null ) return false;
				// The counter is raised around the Win32 call, which does not return until the
				// menu closes. While the menu is open, IsEngineWindowsShow therefore reports true.
				m_ShowWindowCounter++;
				Module1.TrackPopupMenu( menu, 0x40, x,y, 0,(HWND__*)wnd.ToPointer(),null );
				m_ShowWindowCounter--;
			}
			return true;
		}

		//- 28.07.10 ---------------------------------

		[return: MarshalAs (UnmanagedType.U1)]
		public static bool IsEngineWindowsShow( IntPtr wnd )
		{

			// An open popup menu counts as an engine window, whatever wnd is.
			if ( m_ShowWindowCounter > 0 ) return true;

			unsafe
			{
				IntPtr t = wnd;
				// Walks up the parent chain from wnd. Reaching the main window, or a top-level
				// window that is one of the application's open forms, returns false. Reaching a
				// parentless window that matches neither ends the loop and returns true, and
				// IntPtr.Zero returns true at once.
				while ( t != IntPtr.Zero )
				{
					if ( t == m_MainWindow ) return false;
					if ( Module1.GetParent( (HWND__*)t.ToPointer() ) == null )
					{
						// Only parentless windows are compared against Application.OpenForms.
						for ( int n = 0; n < Application.OpenForms.Count; n++ )
							if ( Application.OpenForms[n].Handle  == t ) return  false;
					}
					t = (IntPtr)Module1.GetParent( (HWND__*)t.ToPointer() );
				}
			}

			return true;
		}

		//- 16.02.12 --------------------------

		public static unsafe IntPtr SendWmUser( IntPtr wParam, IntPtr lParam )
		{
			// Sends WM_USER through the engine's module message path, with both pointer-sized
			// parameters passed as uint.
			return (IntPtr)Module1.Engine_SendModuleMessage( 0x0400/*WM_USER*/, (uint)wParam.ToPointer(), (uint)lParam.ToPointer() );
		}

		//----------------------------------------

		public static string VersionAsString( int v, int div )
		{
			// With div 100, v is split as one digit group and two digits. For v = 123: hi = 1,
			// then (123 - 100) / 10 = 2, then 123 - 120 = 3, giving "1.23".
			if ( div == 100 ) // для версий плагинов
			{
				int hi = v / div;
				return String.Format( "{0}.{1}{2}", hi, (v-hi*div)/10, (v-(v/10)*10) );
			}

			// Any other div is ignored and v is split as thousands, hundreds, tens and units. For
			// v = 1234: 1, (1234 - 1000) / 100 = 2, (1234 - 1200) / 10 = 3 and 4, giving "1.234".
			return String.Format( "{0}.{1}{2}{3}", v/1000, (v-(v/1000)*1000) / 100, (v-(v/100)*100) / 10, (v-(v/10)*10) );
		}

	}

	#endregion 

	#region командное окно

	public partial class CProgDvbCommandWindow: IDisposable 
	{
		internal unsafe HWND__* m_hHwnd;
		internal static bool m_bSecondCopyPressent;

		//==========================================================
		
		//! разбор параметров командной строки

		static public void ParseCommandLine( string s )
		{
			// Parses as a local call, so a string with no '/' runs nothing.
			ParseCommandLine( s, false );
		}

		//! разбор параметров командной строки

		internal static void ParseCommandLine( string s, [MarshalAs (UnmanagedType.U1)] bool is_external )
		{
			// Text before the first '/' is ignored, and each later segment up to the next '/' is
			// one command, spaces included. For example, "prog /ch:5/min" yields "ch:5" and then
			// "min".
			int m = s.IndexOf('/');
			if ( m >= 0 )
			{
				String s2;
				do
				{
					s = s.Substring(m+1);
					m = s.IndexOf('/');
					if ( m >= 0 )  s2 = s.Substring(0,m); else s2 = s;

					int n;
					String s1 = s2;
					n = s2.IndexOf(':');
					// Only the first ':' is replaced, so "ch:5" becomes "ch@5" and "a:b:c" becomes
					// "a@b:c".
					if ( n >= 0 )  s1 = s2.Substring(0,n) + "@" + s2.Substring(n+1);

					// With no IActionListInfo registered, the command is skipped.
					if ( Engine.GetActionListInfo() != null ) Engine.GetActionListInfo().ExecCmdLine( s1 );
				} while ( m >= 0 );
			}
			else
				if ( is_external )
			{
				// An external call without any '/' still passes one empty command to ExecCmdLine;
				// a local call passes nothing.
				if ( Engine.GetActionListInfo() != null ) Engine.GetActionListInfo().ExecCmdLine( "" );
			}
		}

		//============================================ 
		
		//! для возможности освобождения памяти

		public void Dispose()
		{
			// free managed resources
			Dispose( true );
			// since we have done the cleanup already there is nothing left
			// for the Finalizer to do.  So lets tell the GC not to call it later.
			GC.SuppressFinalize(this);
		} 

		//============================================ 
		
	} 

	#endregion

}
