using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using AllLevelsApi;
using BaseTypes;
using ChListFormat;
using ProgDvbEngine;
using ProgDvbEngine.Dialogs;

internal unsafe partial class Module1
{
	/// <summary>
	/// Entry points are bound by ordinal, so each declared signature must match the export at that
	/// ordinal exactly.
	/// </summary>
	[DllImport("", EntryPoint = "#11", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint iMilliseconds);

	/// <summary>
	/// CRT string functions use Cdecl, where the caller cleans the stack; declaring them StdCall
	/// would unbalance the stack after each call.
	/// </summary>
	[DllImport("", EntryPoint = "#84", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcscpy_s(char* strDest, uint numberOfElements, char* strSource);

	/// <summary>
	/// The U1 return marshalling matches a one-byte native bool. The default four-byte BOOL
	/// marshalling would also read three unrelated bytes.
	/// </summary>
	[DllImport("", EntryPoint = "#124", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_SetBaseDialogStruct(SBase* base_params);

	[DllImport("", EntryPoint = "#129", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Device_GetAttribute(TDeviceID* DevID, EDeviceAttribute.EEnum eAttrib);

	[DllImport("", EntryPoint = "#130", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_GetBaseDialogStruct(SBase* base_params);

	[DllImport("", EntryPoint = "#155", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void OutputDebugStringW(char* lpOutputString);

	[DllImport("", EntryPoint = "#154", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcsncpy_s(char* strDest, uint numberOfElements, char* strSource, uint count);

	[DllImport("", EntryPoint = "#191", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DestroyWindow(HWND__* hWnd);

	[DllImport("", EntryPoint = "#212", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetCurrentProcessId();

	[DllImport("", EntryPoint = "#214", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CloseHandle(void* hObject);

	[DllImport("", EntryPoint = "#244", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint GetProcessImageFileNameW(void* hProcess, char* lpImageFileName, uint nSize);

	[DllImport("", EntryPoint = "#287", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int TrackPopupMenu(HMENU__* hMenu, uint uFlags, int x, int y, int nReserved, HWND__* hWnd, tagRECT* prcRect);

	[DllImport("", EntryPoint = "#399", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int UnregisterClassW(char* lpClassName, HINSTANCE__* hInstance);

	[DllImport("", EntryPoint = "#410", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcsicmp(char* string1, char* string2);

	[DllImport("", EntryPoint = "#456", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HWND__* GetParent(HWND__* hWnd);

	[DllImport("", EntryPoint = "#515", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HICON__* LoadCursorW(HINSTANCE__* hInstance, char* lpCursorName);

	[DllImport("", EntryPoint = "#533", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetMenuItemInfoW(HMENU__* hMenu, uint uItem, int fByPosition, tagMENUITEMINFOW* lpmii);

	[DllImport("", EntryPoint = "#544", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetClassInfoW(HINSTANCE__* hInstance, char* lpClassName, tagWNDCLASSW* lpWndClass);

	[DllImport("", EntryPoint = "#609", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint GetModuleFileNameW(HINSTANCE__* hModule, char* lpFilename, uint nSize);

	[DllImport("", EntryPoint = "#615", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* wcsstr(char* string1, char* string2);

	[DllImport("", EntryPoint = "#616", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int _wcslwr_s(char* _String, uint _SizeInWords);

	[DllImport("", EntryPoint = "#141", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Device_CI_OpenMenu(int iSlot);

	[DllImport("", EntryPoint = "#149", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_Diseq_DoCommand(SDiseqCommand* Command);

	[DllImport("", EntryPoint = "#172", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Debug_GetInputTrafficInfo(int copyOfSRRD_Guid, SInputTrafficInfo* info);

	[DllImport("", EntryPoint = "#183", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_Diseq_GetUsalsSettings(SUsalsSettings* Param);

	[DllImport("", EntryPoint = "#213", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Engine_SetChannel(TSetChannelParams* parameters);

	[DllImport("", EntryPoint = "#221", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_About(TAboutEngine* aboutData);

	[DllImport("", EntryPoint = "#278", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Teletext_SetSettings(int iDataForm, STeletextSettings* par);

	[DllImport("", EntryPoint = "#288", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Playback_Play(char* fileName);

	[DllImport("", EntryPoint = "#300", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_GetSignalState(TDeviceTunerState* Result);

	[DllImport("", EntryPoint = "#140", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_CI_GetCaName(ushort Slot, char* pName, int iSize);

	[DllImport("", EntryPoint = "#345", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Mosaic_RequestImages(SMosaicRequestParams* par);

	[DllImport("", EntryPoint = "#355", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Device_CI_CloseMenu(int iSlot);

	[DllImport("", EntryPoint = "#378", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetMediaProperties([MarshalAs(UnmanagedType.U1)] bool bPlaybackRealTimeOnly, TMediaProperties2* Result);

	[DllImport("", EntryPoint = "#392", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_GetMisInfo(TMisInfo* Result);

	[DllImport("", EntryPoint = "#336", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_Equalizer_GetBands(SEqualizerParameters* Result);

	[DllImport("", EntryPoint = "#396", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Module_GetAttribute(TModuleInfo.ID* ModuleID, EModuleAttribute.EEnum attrib);

	[DllImport("", EntryPoint = "#400", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_GetOptions(TOptions2* Options);

	[DllImport("", EntryPoint = "#418", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Playback_Nav_ChangePosition(TTimeSpan chgPosValue);

	[DllImport("", EntryPoint = "#425", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_Stop();

	[DllImport("", EntryPoint = "#440", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Device_GetDetectList(TDeviceInfo* DevicesList);

	[DllImport("", EntryPoint = "#509", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Module_GetList(EModuleType.EEnum wtType, TModuleInfo* pList);

	[DllImport("", EntryPoint = "#560", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_BlindScannerStep(TBlindScannerStepParams* par);

	[DllImport("", EntryPoint = "#567", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_ShowDialog(TShowDevDialogParams* pDialog);

	[DllImport("", EntryPoint = "#572", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetBufferInfo(TBuffersStatus* BufferStatus);

	[DllImport("", EntryPoint = "#589", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Module_SetList(EModuleType.EEnum wtType, TModuleInfo* pList, int iSize);

	[DllImport("", EntryPoint = "#600", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool AV_SetSyncRecordMode([MarshalAs(UnmanagedType.U1)] bool bSyncRecord);

	[DllImport("", EntryPoint = "#648", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_PlayTimePatParser_ScanNewChannels(SPatParserSidListParams* par);

	[DllImport("", EntryPoint = "#74", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_Pause();

	[DllImport("", EntryPoint = "#99", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_EnumGraphs(TEnumGraphDesctiptions* pGraphItem);

	[DllImport("", EntryPoint = "#490", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool AV_SetVolume(int Volume, [MarshalAs(UnmanagedType.U1)] bool bMute);

	[DllImport("", EntryPoint = "#550", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AV_GetFilterList(TStringItem* pFilterList, int iFilterCount);

	[DllImport("", EntryPoint = "#575", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_ShowFilterPropertyDlg(TShowFilterPropertyDlgParams* pFilter);

	[DllImport("", EntryPoint = "#583", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_SetSettings(TAVSettings* settings, [MarshalAs(UnmanagedType.U1)] bool bInitialize);

	[DllImport("", EntryPoint = "#586", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_SetList(TDeviceInfo* DevicesList, int count);

	[DllImport("", EntryPoint = "#595", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint Engine_SendModuleMessage(uint message, uint wParam, uint lParam);

	[DllImport("", EntryPoint = "#157", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_Diseq_SetUsalsSettings(SUsalsSettings* Param);

	[DllImport("", EntryPoint = "#426", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Engine_IsStarted();

	[DllImport("", EntryPoint = "#338", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_Equalizer_SetBands(SEqualizerParameters* Result);

	[DllImport("", EntryPoint = "#340", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_SetSettings(SAudioProcessorSettings* Result);

	[DllImport("", EntryPoint = "#447", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_SetTransponder(TSetTransponderParams* pParams);

	[DllImport("", EntryPoint = "#463", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_CI_Answer(SCIAnswer* pData);

	[DllImport("", EntryPoint = "#488", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_GetSettings(SAudioProcessorSettings* Result);

	[DllImport("", EntryPoint = "#627", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Playback_Nav_GetTimeShiftStatus(TTimeShiftStatus* pStatus);

	[DllImport("", EntryPoint = "#103", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_Last();

	[DllImport("", EntryPoint = "#68", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern TChannel* Playback_GetChannelFromTsFile();

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetSettings(TAVSettings* settings, [MarshalAs(UnmanagedType.U1)] bool bDefault);

	[DllImport("", EntryPoint = "#118", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool RemoteControl_GetSettings(SRemoteControlSettings* settings, [MarshalAs(UnmanagedType.U1)] bool bOnlyStatusLine);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_SetOptions(TOptions2* Options);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Debug_ShowFilerManagerTree(int iGraphId, HWND__* hParent);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_Preinitialization(TPreinitializationParams* par);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_Stop();

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetVolume(int* pVolume, bool* pMute);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HMENU__* Engine_GetPluginsMenu();

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Module_ShowDialog(TShowDialogParams* pDialog);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_SetPictureColorParams2(TPictureColorParams* par);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern TChannel* Engine_GetCurrentChannel(int iGraphId);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Engine_ChangingApplicationState(EApplicationState.EEnum state);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Engine_Finalization();

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetTransportPossibility(STransportPossibility* par);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_Spectrum_Get(SSpectrumParameters* Result);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_GetSubChannels(TDeviceID* DevID, SSubChannelUrlCollecttion* Result);

	[DllImport("", EntryPoint = "", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_Start(TStartParams* par);

	[DllImport("", EntryPoint = "#126", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool RemoteControl_SetSettings(SRemoteControlSettings* settings);

	[DllImport("", EntryPoint = "#130", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AV_EnumDsFilters(TEnumDsFilter* pFilters);

	[DllImport("", EntryPoint = "#133", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Playback_GetPlaybackFileName(char* pFileName);

	[DllImport("", EntryPoint = "#206", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Debug_GetLastErrorText(char* pBuffer, int ReservedParam);

	[DllImport("", EntryPoint = "#295", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Teletext_GetData(int iPageAddres, STeletextPage* PageData);

	[DllImport("", EntryPoint = "#439", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Device_GetList(TDeviceInfo* DevicesList, [MarshalAs(UnmanagedType.U1)] bool bPhysicalDevicesOnly);

	[DllImport("", EntryPoint = "#594", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_SetChannelSubStream(sbyte iStream, TChannel* pChannel, int iParam);

	[DllImport("", EntryPoint = "#123", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern EVideoRenderCaps AV_GetRenderSupportedCaps(TAVSettings.ERenderType renderer);

	[DllImport("", EntryPoint = "#151", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_RFScan(TRFScan* Param);

	[DllImport("", EntryPoint = "#289", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_First();

	/// <summary>
	/// Called with a null output buffer and zero size, WideCharToMultiByte returns the required
	/// byte count, so it is usually called twice.
	/// </summary>
	[DllImport("", EntryPoint = "#168", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WideCharToMultiByte(uint CodePage, uint dwFlags, char* lpWideCharStr, int cchWideChar, sbyte* lpMultiByteStr, int cbMultiByte, sbyte* lpDefaultChar, int* lpUsedDefaultChar);

	[DllImport("", EntryPoint = "#352", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

	[DllImport("", EntryPoint = "#418", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* GetModuleHandleW(char* lpModuleName);

	[DllImport("", EntryPoint = "#502", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int EnumProcesses(uint* lpidProcess, uint cb, uint* lpcbNeeded);

	[DllImport("", EntryPoint = "#526", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetMenuItemCount(HMENU__* hMenu);

	[DllImport("", EntryPoint = "#402", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HWND__* FindWindowExW(HWND__* hWndParent, HWND__* hWndChildAfter, char* lpszClass, char* lpszWindow);

	[DllImport("", EntryPoint = "#187", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HWND__* CreateWindowExW(uint dwExStyle, char* lpClassName, char* lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, HWND__* hWndParent, HMENU__* hMenu, HINSTANCE__* hInstance, void* lpParam);

	[DllImport("", EntryPoint = "#350", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ushort RegisterClassW(tagWNDCLASSW* lpWndClass);

	[DllImport("", EntryPoint = "#396", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SendMessageW(HWND__* hWnd, uint Msg, uint wParam, int lParam);

	[DllImport("", EntryPoint = "#108", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DefWindowProcW(HWND__* hWnd, uint Msg, uint wParam, int lParam);

	[DllImport("", EntryPoint = "#177", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int memmove_s(void* dest, uint numberOfElements, void* src, uint count);

	[DllImport("", EntryPoint = "#465", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* @new(uint cb);

	[DllImport("", EntryPoint = "#531", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcscat_s(char* strDestination, uint numberOfElements, char* strSource);

	[DllImport("", EntryPoint = "#765", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* CreateFileMappingW(void* hFile, _SECURITY_ATTRIBUTES* lpFileMappingAttributes, uint fProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, char* lpName);

	[DllImport("", EntryPoint = "#781", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HFONT__* CreateFontIndirectW(tagLOGFONTW* lplf);

	[DllImport("", EntryPoint = "#789", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void delete(void* pv);

	[DllImport("", EntryPoint = "#888", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int _itow_s(int _Value, char* _DstBuf, uint _SizeInWords, int _Radix);

	[DllImport("", EntryPoint = "#865", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DeleteObject(void* ho);

	[DllImport("", EntryPoint = "#933", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SetRect(tagRECT* lprc, int xLeft, int yTop, int xRight, int yBottom);

	[DllImport("", EntryPoint = "#161", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_GetSettings(TOSDSettings* result, [MarshalAs(UnmanagedType.U1)] bool bValidateRequestedContols);

	[DllImport("", EntryPoint = "#461", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_SetVideoZoom(int iGraphId, int iZoom);

	[DllImport("", EntryPoint = "#506", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_SetClipParams(int iGraphId, SRecordStartParams* par);

	[DllImport("", EntryPoint = "#672", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_DeleteWindow(void* hWnd);

	[DllImport("", EntryPoint = "#676", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_DestroyEnvironment(void* hEnvironment);

	[DllImport("", EntryPoint = "#698", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_SetLetterBox(int iGraphId, ELetterBox.Values eLetterBox);

	[DllImport("", EntryPoint = "#705", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_GetDeviceOfGraph(int iGraphId, TDeviceID* pResultRef);

	[DllImport("", EntryPoint = "#732", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_MoveWindow(int iGraphId, tagRECT* pRect);

	[DllImport("", EntryPoint = "#711", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_SetWindowVisible(void* hWnd, [MarshalAs(UnmanagedType.U1)] bool bVisible);

	[DllImport("", EntryPoint = "#722", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_ParentControlDialogMode(int iGraphId, [MarshalAs(UnmanagedType.U1)] bool bModal);

	[DllImport("", EntryPoint = "#734", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_Set3DFormat(int iGraphId, E3DFormat.Values e3d_mode);

	[DllImport("", EntryPoint = "#315", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Record_IsRecording(int iGraphId);

	[DllImport("", EntryPoint = "#330", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_StopProccessesBeforScanner(TDeviceID* DevID);

	[DllImport("", EntryPoint = "#333", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Record_Stop(int iGraphId, int iProcessId);

	[DllImport("", EntryPoint = "#196", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int VideoWindow_GetVideoZoom(int iGraphId);

	[DllImport("", EntryPoint = "#208", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_SetBitmap(void* hWnd, int w, int h, byte* pData);

	[DllImport("", EntryPoint = "#356", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* Scanner_CreateEnvironment(TCreateScannerEnvironmentParams* iTunersIDCollection);

	[DllImport("", EntryPoint = "#505", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Record_Start(SRecordStartParams* Params);

	[DllImport("", EntryPoint = "#358", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Scanner_ScanTrasponder(void* hEnvironment, TTransponderInfo4* Transponder, [MarshalAs(UnmanagedType.U1)] bool bReset);

	[DllImport("", EntryPoint = "#378", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_CreateScreenShot(int iGraphId, char* pFileName, int iQuality);

	[DllImport("", EntryPoint = "#642", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_IsPaused(int iGraphId);

	[DllImport("", EntryPoint = "#95", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_SelectGraph(int iGraphId);

	[DllImport("", EntryPoint = "#282", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetCurrentDirectory(char* pBuffer, int buffer_size);

	[DllImport("", EntryPoint = "#63", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_Create(TCreateVideoWindowParams* p);

	[DllImport("", EntryPoint = "#217", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_MultiChannelRendering([MarshalAs(UnmanagedType.U1)] bool bMultiChannelRendering);

	[DllImport("", EntryPoint = "#278", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetSettings(TRecordSettings* Params);

	[DllImport("", EntryPoint = "#302", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_SetCurrentDirectory(char* pDir);

	[DllImport("", EntryPoint = "#194", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern E3DFormat.Values VideoWindow_Get3DFormat(int iGraphId);

	[DllImport("", EntryPoint = "#214", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_SetSettings(TOSDSettings* result);

	[DllImport("", EntryPoint = "#170", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int VideoWindow_GetSetParallax(int iGraphId);

	[DllImport("", EntryPoint = "#189", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int OSD_GetMaxWindowCount(int iGraphId);

	[DllImport("", EntryPoint = "#207", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* OSD_AddWindow(int iGraphId, TCreateOSDWindowParams* p);

	[DllImport("", EntryPoint = "#653", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Scanner_PlayTimePmtParser_UpdateCurrentChannel(int iGraphId);

	[DllImport("", EntryPoint = "#100", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HBITMAP__* VideoWindow_GetIcon(int iGraphId, TDateTime UtcTime);

	[DllImport("", EntryPoint = "#292", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetGraphRecordPossibility(TGraphRecordPossibility* par);

	[DllImport("", EntryPoint = "#697", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ELetterBox.Values VideoWindow_GetLetterBox(int iGraphId);

	[DllImport("", EntryPoint = "#298", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetStatus(TRecordStatus* par);

	[DllImport("", EntryPoint = "#303", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_SetSettings(TRecordSettings* Params);

	[DllImport("", EntryPoint = "#549", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetChannelStatus(int iGraphId, TMediaChannelStatus* pParams);

	[DllImport("", EntryPoint = "#78", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_CloseGraph(int iGraphId);

	[DllImport("", EntryPoint = "#334", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_RequestChannelList(TDeviceID* DevIDRef);

	[DllImport("", EntryPoint = "#729", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_SetVideoRatio(int iGraphId, ERatio.Values eRatio);

	[DllImport("", EntryPoint = "#547", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ERatio.Values VideoWindow_GetVideoRatio(int iGraphId);

	[DllImport("", EntryPoint = "#342", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_Terminated(void* hEnvironment);

	[DllImport("", EntryPoint = "#513", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetObjectW(void* h, int c, void* pv);

	[DllImport("", EntryPoint = "#600", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int UnmapViewOfFile(void* lpBaseAddress);

	[DllImport("", EntryPoint = "#750", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* MapViewOfFile(void* hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

	[DllImport("", EntryPoint = "#141", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool GetModuleVersion(char* pInfo, int* value);

	[DllImport("", EntryPoint = "#5", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void IProgScheduler_LeaveControl();

	/// <summary>
	/// The returned status is written into pStatus. The wait and lifetime arguments are in seconds,
	/// as their names state.
	/// </summary>
	[DllImport("", EntryPoint = "#6", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int IProgScheduler_TryTakeControl([MarshalAs(UnmanagedType.U1)] bool bReconnection, ProgScheduler.SRecordServiceStatus* pStatus, int iConnectionWaitingSeconds, TTimeSpan ControlLifeTimeInSeconds);

	[DllImport("", EntryPoint = "#7", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool IProgScheduler_CreateInstance(ProgScheduler.SCreateInstanceParams* pCreateInstanceParams, ProgScheduler.IProgScheduler** ppObject);

	[DllImport("", EntryPoint = "#8", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void IProgScheduler_DestroyInstance(ProgScheduler.IProgScheduler* hProgScheduler);

	internal unsafe static TBuffersStatus.TTransponder.TOpenChannel* InitOpenChannel(TBuffersStatus.TTransponder.TOpenChannel* openChannel)
	{
		*(long*)((nint)openChannel + 8) = 0L;
		return openChannel;
	}

	internal unsafe static void HandleRecordingStateUpdate(CFromEngineBackApi* backApi, SRecordingStateUpdate* s)
	{
		object[] array = new object[4];
		array[0] = new CGraph(*(int*)s);
		array[1] = new CRecord.CRecordProcessID(*(int*)((nint)s + 4));
		array[2] = *(int*)((nint)s + 12);
		array[3] = *(byte*)((nint)s + 8) != 0;
		// The argument order is graph, process ID, the int at offset 12, then the flag byte at
		// offset 8. The handler's parameters must keep this order. BeginInvoke means the engine
		// does not wait.
		Engine.m_pSyncControl.SyncController_BeginInvoke(Engine.OnRecordStatusUpdate, array);
	}

	internal unsafe static void HandleAfterFileChannelChange(CFromEngineBackApi* backApi, int id, char* fname)
	{
		if (Engine.OnAfterChannelChange != null)
		{
			object[] array = new object[4];
			array[0] = new CGraph(id);
			// For file playback there is no channel, so it is null. The file name and the true
			// flag tell the handler that the source is a file; HandleAfterChannelChange passes
			// null and false instead.
			array[1] = null;
			array[2] = new string(fname);
			array[3] = true;
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnAfterChannelChange, array);
		}
	}

	internal unsafe static void HandleFilePlaybackFinish(CFromEngineBackApi* backApi, int id)
	{
		if (Engine.OnFilePlaybackFinish != null)
		{
			object[] array = new object[1];
			array[0] = new CGraph(id);
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnFilePlaybackFinish, array);
		}
	}

	internal unsafe static void HandleAfterChannelChange(CFromEngineBackApi* backApi, int id, TChannel* channel)
	{
		if (Engine.OnAfterChannelChange != null)
		{
			object[] array = new object[4];
			array[0] = new CGraph(id);
			Channel channel2;
			// A null channel pointer is forwarded as a null Channel instead of being wrapped.
			if (channel == null)
			{
				channel2 = null;
			}
			else
			{
				channel2 = new Channel((void*)channel);
			}
			array[1] = channel2;
			array[2] = null;
			array[3] = false;
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnAfterChannelChange, array);
		}
	}

	internal unsafe static void HandleAfterChangeCurrentGraph(CFromEngineBackApi* backApi, int id)
	{
		if (Engine.OnAfterChangeCurrentGraph != null)
		{
			object[] array = new object[1];
			array[0] = new CGraph(id);
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnAfterChangeCurrentGraph, array);
		}
	}

	internal unsafe static void HandleAfterRenderInit(CFromEngineBackApi* backApi, int id)
	{
		if (Engine.OnAfterRenderInit != null)
		{
			object[] array = new object[1];
			array[0] = new CGraph(id);
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnAfterRenderInit, array);
		}
	}

	internal unsafe static void HandleUpdateMuteAndVolume(CFromEngineBackApi* backApi, int volume, [MarshalAs(UnmanagedType.U1)] bool mute)
	{
		if (Engine.OnUpdateMuteAndVolume != null)
		{
			object[] array = new object[2];
			array[0] = null;
			array[1] = null;
			Engine.m_pSyncControl.SyncController_BeginInvoke(Engine.OnUpdateMuteAndVolume, array);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleRemoteControlKey(CFromEngineBackApi* backApi, char* key)
	{
		if (Engine.GetActionListInfo() != null)
		{
			// With no action list present, the key is reported as unhandled.
			return Engine.GetActionListInfo().SendRemoteControlKey(new string(key));
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleChannelChange(CFromEngineBackApi* backApi, TChannelIdEx* id)
	{
		if (Engine.OnChannelChange != null)
		{
			ChannelID channelID = new ChannelID((void*)id);
			// Called directly rather than through m_pSyncControl, because the engine waits for
			// this boolean answer.
			return Engine.OnChannelChange(channelID);
		}
		return false;
	}

	internal unsafe static int FillChannelList(CFromEngineBackApi* backApi, ArrayList list, TChannel* result_list)
	{
		// A null list from the handler counts as an empty list, so the engine sees zero channels
		// and no records are touched.
		if (list == null)
		{
			return 0;
		}
		// Passing a null buffer asks only for the size: the count comes back and nothing is
		// written. Callers use this first call to size the buffer, then call again with it.
		if (result_list == null)
		{
			return list.Count;
		}
		for (int i = 0; i < list.Count; i++)
		{
			((Channel)list[i]).ToEngineFormat((void*)result_list);
			// Each engine channel record is 1926 bytes. With three channels, the records are
			// written at byte offsets 0, 1926 and 3852, so the engine must supply a buffer of at
			// least Count × 1926 bytes.
			result_list = (TChannel*)((nint)result_list + 1926L);
		}
		return list.Count;
	}

	internal unsafe static int GetAllChannels(CFromEngineBackApi* backApi, TChannel* result_list)
	{
		if (Engine.OnGetChannelList == null)
		{
			return 0;
		}
		return FillChannelList(backApi, Engine.OnGetChannelList(ESubListType.All), result_list);
	}

	internal unsafe static int GetRadioAndTvChannels(CFromEngineBackApi* backApi, TChannel* result_list)
	{
		if (Engine.OnGetChannelList == null)
		{
			return 0;
		}
		return FillChannelList(backApi, Engine.OnGetChannelList(ESubListType.RadioAndTV), result_list);
	}

	internal unsafe static int GetTransponderChannels(CFromEngineBackApi* backApi, TChannel* result_list)
	{
		if (Engine.OnGetChannelList == null)
		{
			return 0;
		}
		return FillChannelList(backApi, Engine.OnGetChannelList(ESubListType.Transponder), result_list);
	}

	internal unsafe static int GetCurrentChannelList(CFromEngineBackApi* backApi, TChannel* result_list)
	{
		return FillChannelList(backApi, Engine.OnGetChannelList(ESubListType.CurrentChannelList), result_list);
	}

	internal unsafe static void HandleReceiveChannelList(CFromEngineBackApi* backApi, TChannel* ch_list, int count)
	{
		List<Channel> list = new List<Channel>();
		// A count of zero or less yields an empty list, and the handler is still called with it.
		// The do-while runs only because count has already been checked to be positive.
		if (0 < count)
		{
			// The cursor starts 8 bytes into each record, so the reads below take the ushort at
			// record offset 8 and the ushort at record offset 6. Subtracting 8 again gives the
			// record start that Channel is built from.
			TChannel* ptr = (TChannel*)((nint)ch_list + 8L);
			int num = count;
			do
			{
				Channel item = new Channel((void*)((nint)ptr - 8L));
				// The ID is rebuilt from the record itself. The second argument comes from record
				// offset 8 and the third from offset 6; swapping them would give a different
				// channel ID.
				item.m_ID.SetFromChannel(item, (int)(*(ushort*)ptr), (int)(*(ushort*)((nint)ptr - 2L)));
				list.Add(item);
				ptr = (TChannel*)((nint)ptr + 1926L);
				num--;
			}
			while (num > 0);
		}
		if (Engine.OnReceiveChannelList != null)
		{
			Engine.OnReceiveChannelList(list);
		}
	}

	internal unsafe static void HandleCIUpdateMenu(CFromEngineBackApi* backApi, SCIMenu* menu)
	{
		if (CI.OnUpdateMenu != null)
		{
			CI.OnUpdateMenu(new CIMenu(menu));
		}
	}

	internal unsafe static void HandleCIStatus(CFromEngineBackApi* backApi, SCISatus* st)
	{
		ECamSlotStatus eCamSlotStatus;
		if (CI.OnStatusText != null)
		{
			// The slot state at offset 24 maps 0 to Empty, 1 to Inserted and 2 to OK. Both 3 and
			// any unexpected value become Unknow, so a new engine state never throws here.
			switch (*(int*)((nint)st + 24L))
			{
			case 3:
				eCamSlotStatus = ECamSlotStatus.Unknow;
				break;
			case 0:
				eCamSlotStatus = ECamSlotStatus.Empty;
				break;
			case 1:
				eCamSlotStatus = ECamSlotStatus.Inserted;
				break;
			case 2:
				eCamSlotStatus = ECamSlotStatus.OK;
				break;
			default:
				eCamSlotStatus = ECamSlotStatus.Unknow;
				break;
			}
			// The slot number is at offset 20 and the status text, a UTF-16 string, at offset 28.
			CI.OnStatusText(*(int*)((nint)st + 20L), eCamSlotStatus, new string((char*)((nint)st + 28L)));
		}
	}

	internal unsafe static void HandleCIRequestInput(CFromEngineBackApi* backApi, SCIInputRequest* st)
	{
		if (CI.OnRequestInput != null)
		{
			// The arguments are the slot (offset 20), a flag byte at offset 28 and an int at
			// offset 24, passed in that order. The read order does not follow the byte order.
			CI.OnRequestInput(*(int*)((nint)st + 20L), *(byte*)((nint)st + 28L) != 0, *(int*)((nint)st + 24L));
		}
	}

	internal unsafe static void HandlePmtParserChannelUpdate(CFromEngineBackApi* backApi, SPmtParserUpdateChannelParams* _params)
	{
		if (Engine.OnPlayTimePmtParserChannelUpdate != null)
		{
			// The channel record starts at offset 4 and is 1926 bytes long, so the flag byte after
			// it is at 4 + 1926 = 1930 and the channel ID follows at 1931.
			ChannelID channelID = new ChannelID((void*)((nint)_params + 1931));
			Channel channel = new Channel((void*)((nint)_params + 4));
			Engine.OnPlayTimePmtParserChannelUpdate(new CGraph(*(int*)_params), channel, *(byte*)((nint)_params + 1930) != 0, channelID);
		}
	}

	internal unsafe static void HandlePatParserSidList(CFromEngineBackApi* backApi, SPatParserSidListParams* _params)
	{
		SPatParserSidListParams* ptr;
		if (Engine.OnPatParserSidListReceive != null)
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			int num = 0;
			// The count is at offset 1940. Keys are an int array starting at 1944, and each
			// matching value lies 1024 bytes (256 ints) further on. With a count of 2, keys are
			// read at 1944 and 1948, and values at 2968 and 2972.
			if (0 < *(int*)((nint)_params + 1940L))
			{
				ptr = (SPatParserSidListParams*)((nint)_params + 1944L);
				do
				{
					// Dictionary.Add throws on a duplicate key. Nothing here catches that, so a
					// repeated key in the engine's list ends the callback before the handler runs.
					dictionary.Add(*(int*)ptr, *(int*)((nint)ptr + 1024L));
					num++;
					ptr = (SPatParserSidListParams*)((nint)ptr + 4L);
				}
				while (num < *(int*)((nint)_params + 1940L));
			}
			// The device ID is read from the start of the structure and the channel from offset
			// 13. The two regions overlap nothing else read here.
			DeviceID deviceID = new DeviceID((void*)_params);
			Channel channel = new Channel((void*)((nint)_params + 13));
			Engine.OnPatParserSidListReceive(deviceID, channel, dictionary);
		}
	}

	internal unsafe static void HandlePatScannedChannels(CFromEngineBackApi* backApi, TChannel* channels, int count)
	{
		if (Engine.OnPatReceiveScannedChannels != null)
		{
			List<Channel> list = new List<Channel>();
			if (0 < count)
			{
				// Here the cursor sits 6 bytes into each record. The skip test below reads record
				// offset 4, and the ID parts come from offsets 8 and 6, the same pair
				// HandleReceiveChannelList uses.
				TChannel* ptr = (TChannel*)((nint)channels + 6L);
				int num = count;
				do
				{
					// A record whose ushort at offset 4 is zero is left out of the list, but the
					// cursor still moves on by one full record.
					if (*(ushort*)((nint)ptr - 2L) != 0)
					{
						Channel channel = new Channel((void*)((nint)ptr - 6L));
						channel.m_ID.SetFromChannel(channel, (int)(*(ushort*)((nint)ptr + 2L)), (int)(*(ushort*)ptr));
						list.Add(channel);
					}
					ptr = (TChannel*)((nint)ptr + 1926L);
					num--;
				}
				while (num > 0);
			}
			Engine.OnPatReceiveScannedChannels(list);
		}
	}

	internal unsafe static void HandleUpdateTunerState(CFromEngineBackApi* backApi, TDeviceTunerState* sr_state)
	{
		// The first int is the size the engine reports for its state structure. At least 80 bytes
		// are needed because the last field read here is the int at offset 76 (bytes 76 to 79). A
		// shorter structure is dropped without raising an event.
		if ((uint)(*(int*)sr_state) >= 80u && Engine.OnUpdateTunerState != null)
		{
			CSignalInfo cSignalInfo = new CSignalInfo();
			cSignalInfo.m_bSignalLocked = *(byte*)((nint)sr_state + 9L) != 0;
			cSignalInfo.m_bSignalPresent = *(byte*)((nint)sr_state + 8L) != 0;
			cSignalInfo.m_Quality = *(int*)((nint)sr_state + 20L);
			cSignalInfo.m_LevelPercent = *(int*)((nint)sr_state + 12L);
			cSignalInfo.m_LevelMDecibel = *(int*)((nint)sr_state + 16L);
			// Bit 4 of the flags word at offset 4 marks the millidecibel level as valid. For
			// example, flags 0x110 give 1 here and also set the peers bit tested below.
			int num = (*(int*)((nint)sr_state + 4L) >> 4) & 1;
			cSignalInfo.m_bLevelMDecibelPresent = num != 0;
			cSignalInfo.m_NetworkStatus = (CSignalInfo.ENetworkConnectionStatus)(*(int*)((nint)sr_state + 32L));
			cSignalInfo.m_TrafficCounter = *(long*)((nint)sr_state + 24L);
			// This structure carries no dropped-traffic value, so the field is always reported as
			// zero.
			cSignalInfo.m_DroppedTraffic = 0L;
			cSignalInfo.m_bErrorMessagePresent = *(byte*)((nint)sr_state + 64L) != 0;
			// Bit 8 (0x100) of the same flags word marks the peer count at offset 76 as valid.
			// When it is clear, -1 is reported so that "unknown" is not confused with zero peers.
			if ((*(int*)((nint)sr_state + 4L) & 0x100) != 0)
			{
				cSignalInfo.m_Peers = *(int*)((nint)sr_state + 76L);
			}
			else
			{
				cSignalInfo.m_Peers = -1;
			}
			// The device ID is embedded in the state structure at offset 36, after the traffic
			// counter (24) and network status (32).
			DeviceID deviceID = new DeviceID((void*)((nint)sr_state + 36L));
			Engine.OnUpdateTunerState(deviceID, cSignalInfo);
		}
	}

	internal unsafe static void HandleUpdateSubChannelsUrls(CFromEngineBackApi* backApi, int id, SSubChannelUrlCollecttion* s)
	{
		if (Engine.OnUpdateSubChannelsUrls != null)
		{
			// The collection is built from the engine pointer during the callback, before the
			// handler runs.
			SubChannelsUrlCollection subChannelsUrlCollection = new SubChannelsUrlCollection(s);
			Engine.OnUpdateSubChannelsUrls(new CGraph(id), subChannelsUrlCollection);
		}
	}

	internal unsafe static void HandleTeletextPageUpdated(CFromEngineBackApi* backApi, int page, int subpage, int count)
	{
		if (Teletext.OnPageUpdated != null)
		{
			Teletext.OnPageUpdated(page, subpage, count);
		}
	}

	internal unsafe static void HandleEpgEvent(CFromEngineBackApi* backApi, SEpgEvent* ev)
	{
		EpgEvent epgEvent = null;
		// The first int must equal 8984, the structure size this reader's offsets assume. Any
		// other size is ignored rather than read with the wrong layout.
		if (*(int*)ev != 8984)
		{
			return;
		}
		// An event is dropped when the state-text flag at offset 8982 is clear and the 64-bit
		// value at offset 48 is zero or negative.
		if (*(byte*)((nint)ev + 8982L) == 0 && *(long*)((nint)ev + 48L) <= 0L)
		{
			return;
		}
		// Every exception from conversion or from the handler is swallowed, so nothing propagates
		// back into the native engine's callback. A failed event is simply lost.
		try
		{
			if (EPGStreamManager.OnEpgRecordUpdate != null)
			{
				// The counter goes up before conversion, so it counts events handed to the handler
				// path, including ones whose conversion later throws.
				EPGStreamManager.TotalReceivedCounter = EPGStreamManager.TotalReceivedCounter + 1;
				epgEvent = EPGStreamManager.EpgFromEngine(ev);
				EPGStreamManager.NewEpgEventParams newEpgEventParams = default(EPGStreamManager.NewEpgEventParams);
				newEpgEventParams.FromEIT = true;
				newEpgEventParams.NID_SourceID = *(ushort*)((nint)ev + 8972L);
				newEpgEventParams.TID = *(ushort*)((nint)ev + 8970L);
				// The channel ID sits right after the 4-byte size field. NID/source ID and TID are
				// taken from near the end of the structure, at offsets 8972 and 8970.
				newEpgEventParams.ChannelID.FromEngineFormat((void*)((nint)ev + 4L));
				newEpgEventParams.m_bIsStateText = *(byte*)((nint)ev + 8982L) != 0;
				EPGStreamManager.OnEpgRecordUpdate(newEpgEventParams, epgEvent);
			}
		}
		catch
		{
		}
	}

	internal unsafe static void HandleEngineRestart(CFromEngineBackApi* backApi)
	{
		// Both the handler and the sync controller are checked here, because this event is
		// marshalled through m_pSyncControl.
		if (Engine.OnEngineRestart != null && Engine.m_pSyncControl != null)
		{
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnEngineRestart, new object[0]);
		}
	}

	internal unsafe static void HandleEngineLostConnection(CFromEngineBackApi* backApi)
	{
		if (Engine.OnEngineLostConnection != null && Engine.m_pSyncControl != null)
		{
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnEngineLostConnection, new object[0]);
		}
	}

	internal unsafe static void HandleScannerEvent(CFromEngineBackApi* backApi, void* from, [MarshalAs(UnmanagedType.U1)] bool after_lock)
	{
		if (Engine.OnScannerEvent != null && Engine.m_pSyncControl != null)
		{
			object[] array = new object[1];
			// Only after_lock is forwarded; the source pointer is not passed on.
			array[0] = after_lock;
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnScannerEvent, array);
		}
	}

	internal unsafe static void HandleMosaicImageReceive(CFromEngineBackApi* backApi, SMosaicImage* mr)
	{
		if (Engine.OnMosaicImageReceive != null)
		{
			// Only the low 32 bits at offset 36 are read as the bitmap handle. Zero means the
			// engine sent no image, and the handler then gets null.
			uint num = (uint)(*(int*)((nint)mr + 36L));
			Bitmap image;
			if (num == 0)
			{
				image = null;
			}
			else
			{
				// Image.FromHbitmap builds a managed Bitmap from the GDI handle. The handle itself
				// is not released in this method.
				image = Image.FromHbitmap((IntPtr)(long)num);
			}
			// The result code is the first int and the channel ID follows at offset 4.
			ChannelID channelID = new ChannelID((void*)((nint)mr + 4));
			Engine.OnMosaicImageReceive((Mosaic.EResult)(*(int*)mr), channelID, image);
		}
	}

	internal unsafe static void HandleTimeShiftOverfill(CFromEngineBackApi* backApi, int id)
	{
		if (Engine.OnTimeShiftOverfill != null && Engine.m_pSyncControl != null)
		{
			object[] array = new object[1];
			array[0] = new CGraph(id);
			// BeginInvoke, so the engine is not blocked while the UI reacts to the time-shift
			// buffer filling.
			Engine.m_pSyncControl.SyncController_BeginInvoke(Engine.OnTimeShiftOverfill, array);
		}
	}

	internal unsafe static void HandleSecondScreenChanged(CFromEngineBackApi* backApi, int id, tagRECT* rect)
	{
		if (Engine.OnSecondScreenChanged != null && Engine.m_pSyncControl != null)
		{
			object[] array = new object[2];
			array[0] = new CGraph(id);
			array[1] = Rectangle.Empty;
			if (rect != null)
			{
				// The RECT fields are left, top, right and bottom at offsets 0, 4, 8 and 12. Only
				// a rectangle with positive width and height is passed on. For example, left 0,
				// top 0, right 1920, bottom 1080 gives a 1920×1080 rectangle. A null pointer or an
				// empty or inverted rectangle leaves Rectangle.Empty.
				int num = *(int*)((nint)rect + 8);
				int num2 = *(int*)rect;
				if (num > num2)
				{
					int num3 = *(int*)((nint)rect + 12);
					int num4 = *(int*)((nint)rect + 4);
					if (num3 > num4)
					{
						Rectangle rectangle = Rectangle.FromLTRB(num2, num4, num, num3);
						array[1] = rectangle;
					}
				}
			}
			Engine.m_pSyncControl.SyncController_BeginInvoke(Engine.OnSecondScreenChanged, array);
		}
	}

	internal unsafe static void HandleChannelInformationFromStream(CFromEngineBackApi* backApi, SChannelTextInfo* s)
	{
		if (Engine.OnChannelInformationFromStream != null)
		{
			ChannelTextInfo channelTextInfo = new ChannelTextInfo();
			channelTextInfo.m_Name = new string((char*)s);
			channelTextInfo.m_Genre = new string((char*)((nint)s + 400));
			channelTextInfo.m_Description = new string((char*)((nint)s + 700));
			// The web site field is a narrow, null-terminated UTF-8 string, unlike the UTF-16
			// name, genre and description. Its length is found by scanning for the zero byte.
			sbyte* webSite = (sbyte*)((nint)s + 500);
			sbyte* end = webSite;
			while (*end != 0)
			{
				end++;
			}
			// Decoding as UTF-8 keeps multi-byte characters intact. For example, the bytes C3 A9
			// become one character rather than two.
			channelTextInfo.m_WebSite = new string(webSite, 0, (int)(end - webSite), Encoding.UTF8);
			channelTextInfo.m_bAudioPresent = *(byte*)((nint)s + 1100) != 0;
			channelTextInfo.m_bVideoPresent = *(byte*)((nint)s + 1101) != 0;
			channelTextInfo.m_BitrateBPS = *(int*)((nint)s + 1104);
			channelTextInfo.m_bFirstMarkOnChannel = *(byte*)((nint)s + 1108) != 0;
			channelTextInfo.m_bTimeShiftOverNetModule = *(byte*)((nint)s + 1109) != 0;
			channelTextInfo.m_ContectSize = *(long*)((nint)s + 1112);
			// The engine value is in 100-nanosecond units. Dividing by 10000 gives milliseconds,
			// so 36,000,000,000 becomes 3,600,000 ms, one hour. The int cast keeps only values up
			// to int.MaxValue ms, about 24.8 days; larger values wrap.
			TimeSpan contectDuration = TimeSpan.FromMilliseconds((double)(int)(*(long*)((nint)s + 1120) / 10000L));
			channelTextInfo.m_ContectDuration = contectDuration;
			// The channel record is at offset 1132 and the graph ID at 1128, just before it.
			channelTextInfo.m_Channel = new Channel((void*)((nint)s + 1132));
			channelTextInfo.m_GraphID = new CGraph(*(int*)((nint)s + 1128));
			Engine.OnChannelInformationFromStream(channelTextInfo);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleAskAccessAuthentication(CFromEngineBackApi* backApi, TChannel* channel, char* r)
	{
		if (Engine.OnAskAccessAuthentication != null)
		{
			Channel channel2 = new Channel((void*)channel);
			string text;
			// A null reason pointer becomes an empty string, so the handler never receives null
			// text.
			if (r == null)
			{
				text = string.Empty;
			}
			else
			{
				text = new string(r);
			}
			// The handler runs directly on the engine's calling thread, not through
			// m_pSyncControl, and its answer goes straight back to the engine.
			return Engine.OnAskAccessAuthentication(channel2, text);
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleUpdateDynamicUrl(CFromEngineBackApi* backApi, int gr, TChannel* channel)
	{
		if (Engine.OnUpdateDynamicUrl != null)
		{
			Channel channel2 = new Channel((void*)channel);
			object[] array = new object[2]
			{
				channel2,
				new CGraph(gr)
			};
			Engine.m_pSyncControl.SyncController_BeginInvoke(Engine.OnUpdateDynamicUrl, array);
			// True here means the update was queued asynchronously, not that the URL was changed.
			return true;
		}
		return false;
	}

	internal unsafe static int GetObject(void* hgdiobj, int cbBuffer, void* lpvObject)
	{
		// A thin wrapper so callers use the GDI call under the name GetObject.
		return GetObjectW(hgdiobj, cbBuffer, lpvObject);
	}

	internal unsafe static int HandleSchedulerCommand(Win.Scheduler.CBackApiHalpper* backApi, int ItemID, ProgScheduler.ECommand.Values cmd, char* param)
	{
		if (Win.Scheduler.List.OnDoCommand != null)
		{
			object[] array = new object[3];
			array[0] = ItemID;
			array[1] = (Win.Scheduler.ECommand)cmd;
			array[2] = new string(param);
			Engine.m_pSyncControl.SyncController_BeginInvoke(Win.Scheduler.List.OnDoCommand, array);
			// 1 means the command was queued for the handler. It says nothing about whether the
			// command succeeded.
			return 1;
		}
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleSchedulerReminder(Win.Scheduler.CBackApiHalpper* backApi, int ItemID, ProgScheduler.SReminderParams* _params)
	{
		Win.Scheduler.SReminderParams sReminderParams = null;
		object[] array = null;
		if (Win.Scheduler.List.OnDoRemainder != null)
		{
			try
			{
				sReminderParams = new Win.Scheduler.SReminderParams();
				ChannelID channelID = new ChannelID((void*)_params);
				sReminderParams.m_ChannelID = channelID;
				// The reminder text is a UTF-16 string at offset 32, after the channel ID at the
				// start.
				sReminderParams.m_Text = new string((char*)((nint)_params + 32));
				// The start time at offset 4032 goes through the local-time conversion, although
				// the field is named m_UtcStartTime.
				DateTime utcStartTime = GetLocalTimeFromEngineFormat(*(TDateTime*)((nint)_params + 4032));
				sReminderParams.m_UtcStartTime = utcStartTime;
				// The duration at offset 4040 is already in .NET ticks (100 ns), so no scaling is
				// applied, unlike the stream duration above.
				TimeSpan duration = TimeSpan.FromTicks(*(long*)((nint)_params + 4040));
				sReminderParams.m_Duration = duration;
				array = new object[2]
				{
					ItemID,
					sReminderParams
				};
				Engine.m_pSyncControl.SyncController_BeginInvoke(Win.Scheduler.List.OnDoRemainder, array);
				// True means only that the reminder was queued. The handler runs later on the sync
				// controller's thread.
				return true;
			}
			catch
			{
			}
		}
		// False covers both a missing handler and any exception while the parameters were being
		// built.
		return false;
	}

	internal unsafe static int HandleSchedulerStartRecord(Win.Scheduler.CBackApiHalpper* backApi, int ItemID, TChannelIdEx* id, SRecordStartParams* _params)
	{
		Win.Scheduler.List.CStartRecordParameters cStartRecordParameters = null;
		object[] array = null;
		object obj = null;
		if (Win.Scheduler.List.OnStartRecord != null)
		{
			try
			{
				cStartRecordParameters = new Win.Scheduler.List.CStartRecordParameters();
				// The action to run after the clip finishes is at offset 2012, after the file name
				// (offset 4) and the end time (offset 2004).
				cStartRecordParameters.m_ActionAfterFinish = (Win.Scheduler.ECommand)(*(int*)((nint)_params + 2012L));
				// A null channel ID is allowed; m_ChannelID then keeps whatever default the
				// parameters object has.
				if (id != null)
				{
					ChannelID channelID = new ChannelID((void*)id);
					cStartRecordParameters.m_ChannelID = channelID;
				}
				cStartRecordParameters.m_FileName = new string((char*)((nint)_params + 4L));
				cStartRecordParameters.m_Graph = new CGraph(*(int*)_params);
				cStartRecordParameters.m_SchedulerID = ItemID;
				// The end of the clip is converted to UTC, while the reminder below converts its
				// start to local time. The field names rely on this difference.
				DateTime utcEndOfClip = GetUtcTimeFromEngineFormat(*(TDateTime*)((nint)_params + 2004L));
				cStartRecordParameters.m_UtcEndOfClip = utcEndOfClip;
				array = new object[1]
				{
					cStartRecordParameters
				};
				// Invoke, not BeginInvoke, because the engine needs the handler's result. The
				// engine thread blocks until the handler returns.
				obj = Engine.m_pSyncControl.SyncController_Invoke(Win.Scheduler.List.OnStartRecord, array);
				// The handler's result must be a boxed ulong. Any other type, or null, throws; the
				// catch below then turns that into 0, the same value used when no handler is set.
				return (int)(ulong)obj;
			}
			catch
			{
			}
		}
		return 0;
	}

	internal unsafe static int HandleSchedulerSetChannel(Win.Scheduler.CBackApiHalpper* backApi, int ItemID, ProgScheduler.TSetChannelParams* _params)
	{
		if (Win.Scheduler.List.OnSetChannel != null)
		{
			List<CProviderParams> providers = new List<CProviderParams>();
			int num = 0;
			// The provider count is at offset 32, and the providers are 112-byte records starting
			// at offset 36. With two providers, records are read at 36 and 148.
			if (0 < *(int*)((nint)_params + 32L))
			{
				ProgScheduler.TSetChannelParams* ptr = (ProgScheduler.TSetChannelParams*)((nint)_params + 36L);
				do
				{
					providers.Add(new CProviderParams((TProviderParams*)ptr));
					num++;
					ptr = (ProgScheduler.TSetChannelParams*)((nint)ptr + 112L);
				}
				while (num < *(int*)((nint)_params + 32L));
			}
			object[] array = new object[4];
			array[0] = ItemID;
			// The set-channel mode is at offset 596, after the provider array.
			array[1] = (Win.Scheduler.ESetChannelMode)(*(int*)((nint)_params + 596L));
			ChannelID channelID = new ChannelID((void*)_params);
			array[2] = channelID;
			array[3] = providers;
			// This call is synchronous so the chosen graph's ID can be returned. A null result,
			// like a missing handler, gives -1.
			object obj = Engine.m_pSyncControl.SyncController_Invoke(Win.Scheduler.List.OnSetChannel, array);
			int num2;
			if (obj == null)
			{
				num2 = -1;
			}
			else
			{
				num2 = ((CGraph)obj).GetID();
			}
			return num2;
		}
		return -1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleSchedulerListUpdate(Win.Scheduler.CBackApiHalpper* backApi)
	{
		if (Win.Scheduler.List.OnUpdateSchedulerList != null)
		{
			object[] array = new object[2];
			array[0] = null;
			array[1] = null;
			Engine.m_pSyncControl.SyncController_BeginInvoke(Win.Scheduler.List.OnUpdateSchedulerList, array);
		}
		// True is returned whether or not a handler exists, so the scheduler never treats a
		// missing handler as a failure.
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleSchedulerError(Win.Scheduler.CBackApiHalpper* backApi, int ItemID, ProgScheduler.EErrors.Values er)
	{
		if (Win.Scheduler.List.OnError != null)
		{
			object[] array = new object[1];
			array[0] = (Win.Scheduler.EError)er;
			Engine.m_pSyncControl.SyncController_BeginInvoke(Win.Scheduler.List.OnError, array);
		}
		// As with the list update, the result is always true. Only the error code is forwarded;
		// ItemID is not.
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleSchedulerItemState(Win.Scheduler.CBackApiHalpper* backApi, [MarshalAs(UnmanagedType.U1)] bool start, TDateTime start_Utctime, ProgScheduler.SItem* Item)
	{
		// Item state changes are accepted and ignored; true is always returned.
		return true;
	}
}
