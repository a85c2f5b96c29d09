/*
 * Connects managed code to a native TV engine and a scheduler library. The extern declarations
 * call into EngineApi.dll, ProgScheduler.dll and Windows system DLLs. The Handle* and Get*Channels
 * methods are entry points the native side calls back through. Each callback reads fields from a
 * raw native struct at fixed byte offsets, wraps them in managed types such as CGraph, Channel or
 * ChannelID, and passes them to a static event on Engine, CI, Teletext, EPGStreamManager or
 * Win.Scheduler.List, either directly or through Engine.m_pSyncControl. Channel arrays are walked
 * with a fixed 1926-byte stride, and most callbacks do nothing when no handler is attached,
 * returning false, 0 or -1 where the native side expects a result.
 */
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
	/// Library names of the native engine and of the scheduler; their functions are bound by ordinal.
	/// </summary>
	internal const string EngineDll = "EngineApi.dll";
	internal const string SchedulerDll = "ProgScheduler.dll";

	/// <summary>
	/// The scheduler instance, set when the scheduler starts and cleared by List.Done.
	/// </summary>
	internal unsafe static ProgScheduler.IProgScheduler* dn;

	/// <summary>
	/// TDateTime carries an OLE Automation date: whole days from the OA epoch plus the elapsed
	/// fraction of the day, so a fractional part of 0.25 becomes 06:00. FromOADate returns a value
	/// of Unspecified kind, and SpecifyKind only relabels it as UTC without moving the clock value.
	/// The engine value must therefore already be in UTC.
	/// </summary>
	internal static DateTime GetUtcTimeFromEngineFormat(TDateTime t)
	{
		return DateTime.SpecifyKind(DateTime.FromOADate(t.m_Value), DateTimeKind.Utc);
	}

	/// <summary>
	/// The conversion goes through the UTC form and then applies the machine's current time zone.
	/// An engine value of 12:00 therefore becomes 14:00 on a machine at UTC+2, and the result
	/// carries DateTimeKind.Local.
	/// </summary>
	internal static DateTime GetLocalTimeFromEngineFormat(TDateTime t)
	{
		return GetUtcTimeFromEngineFormat(t).ToLocalTime();
	}

	/// <summary>
	/// Blocks the calling thread for the given number of milliseconds. If a callback that waits on
	/// the UI thread calls it there, message processing stalls for that long.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "Sleep", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint iMilliseconds);

	/// <summary>
	/// Secure CRT copy. numberOfElements is the destination capacity counted in UTF-16 characters
	/// including the terminator, not in bytes.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "wcscpy_s", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcscpy_s(char* strDest, uint numberOfElements, char* strSource);

	/// <summary>
	/// Engine entry points written as "#n" bind by export ordinal, so the C# method name is only a
	/// local label and the ordinal alone decides which native function runs. Bool results and bool
	/// parameters are marshaled as one byte (U1) rather than as a four-byte Win32 BOOL. Pointer
	/// arguments pass through unchanged, so they must point at stack memory or at fixed or pinned
	/// managed memory for the whole call.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#124", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_SetBaseDialogStruct(SBase* base_params);

	/// <summary>
	/// Returns a plain int for whatever attribute is requested. The device is identified by a
	/// TDeviceID passed by address, not by value.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#129", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Device_GetAttribute(TDeviceID* DevID, EDeviceAttribute.EEnum eAttrib);

	/// <summary>
	/// Uses the same SBase layout as Engine_SetBaseDialogStruct. The caller owns the struct memory,
	/// and the call writes into it through the pointer.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#130", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_GetBaseDialogStruct(SBase* base_params);

	/// <summary>
	/// Sends a null-terminated UTF-16 string to an attached debugger or debug-output viewer. When
	/// none is listening, the call has no visible effect.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "OutputDebugStringW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void OutputDebugStringW(char* lpOutputString);

	/// <summary>
	/// Unlike wcscpy_s, count limits how many source characters are copied. numberOfElements is
	/// still the full destination capacity in characters.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "wcsncpy_s", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcsncpy_s(char* strDest, uint numberOfElements, char* strSource, uint count);

	/// <summary>
	/// Returns nonzero on success. Win32 only lets the thread that created a window destroy it, so
	/// this call belongs on that thread.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "DestroyWindow", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DestroyWindow(HWND__* hWnd);

	/// <summary>
	/// Returns the id of the current process. This is the same kind of value that EnumProcesses
	/// lists and OpenProcess accepts.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetCurrentProcessId();

	/// <summary>
	/// Releases a kernel handle, such as one from OpenProcess or CreateFileMappingW. Each such
	/// handle is closed exactly once, and only after any mapped view from it has been unmapped.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CloseHandle(void* hObject);

	/// <summary>
	/// Writes the image path of a process opened through OpenProcess. nSize is the buffer length in
	/// characters, and the return value is the number of characters copied, zero on failure. The
	/// path comes back in native device form rather than with a drive letter.
	/// </summary>
	[DllImport("psapi.dll", EntryPoint = "GetProcessImageFileNameW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint GetProcessImageFileNameW(void* hProcess, char* lpImageFileName, uint nSize);

	/// <summary>
	/// Shows a shortcut menu at the screen point x, y, and hWnd receives the menu's messages. The
	/// meaning of the return value depends on uFlags: with TPM_RETURNCMD it is the chosen command
	/// id, or zero when the menu is dismissed. nReserved must be zero.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "TrackPopupMenu", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int TrackPopupMenu(HMENU__* hMenu, uint uFlags, int x, int y, int nReserved, HWND__* hWnd, tagRECT* prcRect);

	/// <summary>
	/// Fails while any window of the class still exists. Windows created from a class are therefore
	/// destroyed before the class is unregistered.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "UnregisterClassW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int UnregisterClassW(char* lpClassName, HINSTANCE__* hInstance);

	/// <summary>
	/// Case-insensitive comparison of two null-terminated UTF-16 strings. Returns zero when they
	/// match, and a negative or positive value by sort order otherwise.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "_wcsicmp", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcsicmp(char* string1, char* string2);

	/// <summary>
	/// Returns the parent or owner window, or null for a top-level window without an owner.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "GetParent", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HWND__* GetParent(HWND__* hWnd);

	/// <summary>
	/// With a null hInstance and a predefined cursor id passed in place of lpCursorName, this loads
	/// a shared system cursor that must not be destroyed.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "LoadCursorW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HICON__* LoadCursorW(HINSTANCE__* hInstance, char* lpCursorName);

	/// <summary>
	/// The caller sets cbSize and fMask in tagMENUITEMINFOW before the call. A nonzero fByPosition
	/// makes uItem a zero-based index; zero makes it a command id.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "GetMenuItemInfoW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetMenuItemInfoW(HMENU__* hMenu, uint uItem, int fByPosition, tagMENUITEMINFOW* lpmii);

	/// <summary>
	/// Returns nonzero when the class is already registered for hInstance. That result can decide
	/// whether RegisterClassW is still needed for a shared class name.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "GetClassInfoW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetClassInfoW(HINSTANCE__* hInstance, char* lpClassName, tagWNDCLASSW* lpWndClass);

	/// <summary>
	/// A null hModule yields the path of the executable. nSize counts characters, and a return
	/// value equal to nSize means the path was cut short.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "GetModuleFileNameW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint GetModuleFileNameW(HINSTANCE__* hModule, char* lpFilename, uint nSize);

	/// <summary>
	/// Returns a pointer into string1 at the first occurrence of string2, or null when there is
	/// none. The result is not a new string, so it lives only as long as string1.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "wcsstr", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* wcsstr(char* string1, char* string2);

	/// <summary>
	/// Lowercases the buffer in place. _SizeInWords is the buffer capacity in characters including
	/// the terminator.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "_wcslwr_s", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int _wcslwr_s(char* _String, uint _SizeInWords);

	/// <summary>
	/// Takes the CI slot as an int, as Device_CI_CloseMenu does. Device_CI_GetCaName takes the slot
	/// as a ushort instead.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#141", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Device_CI_OpenMenu(int iSlot);

	/// <summary>
	/// The DiSEqC command travels as a pointer to a caller-filled SDiseqCommand. The one-byte
	/// result reports success.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#149", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_Diseq_DoCommand(SDiseqCommand* Command);

	[DllImport(EngineDll, EntryPoint = "#172", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Debug_GetInputTrafficInfo(int copyOfSRRD_Guid, SInputTrafficInfo* info);

	/// <summary>
	/// Device_Diseq_SetUsalsSettings takes the same SUsalsSettings layout, so a read-modify-write
	/// round trip reuses one struct.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#183", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_Diseq_GetUsalsSettings(SUsalsSettings* Param);

	/// <summary>
	/// One of the few engine calls here that returns an int instead of a one-byte bool. Callers
	/// read the raw value rather than a success flag.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#213", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Engine_SetChannel(TSetChannelParams* parameters);

	[DllImport(EngineDll, EntryPoint = "#221", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_About(TAboutEngine* aboutData);

	[DllImport(EngineDll, EntryPoint = "#278", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Teletext_SetSettings(int iDataForm, STeletextSettings* par);

	/// <summary>
	/// The file name is passed as a raw null-terminated UTF-16 pointer. CharSet.None has no effect
	/// on char* parameters, because the marshaller does not convert them.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#288", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Playback_Play(char* fileName);

	[DllImport(EngineDll, EntryPoint = "#300", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_GetSignalState(TDeviceTunerState* Result);

	/// <summary>
	/// The caller provides the name buffer and passes its length in iSize.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#140", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_CI_GetCaName(ushort Slot, char* pName, int iSize);

	[DllImport(EngineDll, EntryPoint = "#345", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Mosaic_RequestImages(SMosaicRequestParams* par);

	[DllImport(EngineDll, EntryPoint = "#355", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Device_CI_CloseMenu(int iSlot);

	/// <summary>
	/// The first argument is a one-byte bool, matching the marshaling used for results throughout
	/// this file.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#378", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetMediaProperties([MarshalAs(UnmanagedType.U1)] bool bPlaybackRealTimeOnly, TMediaProperties2* Result);

	[DllImport(EngineDll, EntryPoint = "#392", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_GetMisInfo(TMisInfo* Result);

	[DllImport(EngineDll, EntryPoint = "#336", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_Equalizer_GetBands(SEqualizerParameters* Result);

	[DllImport(EngineDll, EntryPoint = "#396", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Module_GetAttribute(TModuleInfo.ID* ModuleID, EModuleAttribute.EEnum attrib);

	[DllImport(EngineDll, EntryPoint = "#400", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_GetOptions(TOptions2* Options);

	/// <summary>
	/// TTimeSpan is passed by value, so its managed layout is copied onto the call stack and must
	/// match the native struct exactly.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#418", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Playback_Nav_ChangePosition(TTimeSpan chgPosValue);

	[DllImport(EngineDll, EntryPoint = "#425", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_Stop();

	[DllImport(EngineDll, EntryPoint = "#440", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Device_GetDetectList(TDeviceInfo* DevicesList);

	/// <summary>
	/// The module category is chosen by the EModuleType value; the list is written into caller
	/// memory through pList.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#509", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Module_GetList(EModuleType.EEnum wtType, TModuleInfo* pList);

	[DllImport(EngineDll, EntryPoint = "#560", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_BlindScannerStep(TBlindScannerStepParams* par);

	[DllImport(EngineDll, EntryPoint = "#567", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_ShowDialog(TShowDevDialogParams* pDialog);

	[DllImport(EngineDll, EntryPoint = "#572", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetBufferInfo(TBuffersStatus* BufferStatus);

	/// <summary>
	/// The element count travels separately from the pointer, so the array behind pList must hold
	/// at least iSize entries. Device_SetList follows the same pattern with its count argument.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#589", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Module_SetList(EModuleType.EEnum wtType, TModuleInfo* pList, int iSize);

	[DllImport(EngineDll, EntryPoint = "#600", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool AV_SetSyncRecordMode([MarshalAs(UnmanagedType.U1)] bool bSyncRecord);

	[DllImport(EngineDll, EntryPoint = "#648", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_PlayTimePatParser_ScanNewChannels(SPatParserSidListParams* par);

	[DllImport(EngineDll, EntryPoint = "#74", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_Pause();

	[DllImport(EngineDll, EntryPoint = "#99", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_EnumGraphs(TEnumGraphDesctiptions* pGraphItem);

	[DllImport(EngineDll, EntryPoint = "#490", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool AV_SetVolume(int Volume, [MarshalAs(UnmanagedType.U1)] bool bMute);

	[DllImport(EngineDll, EntryPoint = "#550", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AV_GetFilterList(TStringItem* pFilterList, int iFilterCount);

	[DllImport(EngineDll, EntryPoint = "#575", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_ShowFilterPropertyDlg(TShowFilterPropertyDlgParams* pFilter);

	[DllImport(EngineDll, EntryPoint = "#583", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_SetSettings(TAVSettings* settings, [MarshalAs(UnmanagedType.U1)] bool bInitialize);

	[DllImport(EngineDll, EntryPoint = "#586", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_SetList(TDeviceInfo* DevicesList, int count);

	/// <summary>
	/// All three values are 32-bit unsigned ints, passed and returned as-is.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#595", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint Engine_SendModuleMessage(uint message, uint wParam, uint lParam);

	[DllImport(EngineDll, EntryPoint = "#157", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_Diseq_SetUsalsSettings(SUsalsSettings* Param);

	[DllImport(EngineDll, EntryPoint = "#426", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Engine_IsStarted();

	[DllImport(EngineDll, EntryPoint = "#338", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_Equalizer_SetBands(SEqualizerParameters* Result);

	[DllImport(EngineDll, EntryPoint = "#340", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_SetSettings(SAudioProcessorSettings* Result);

	[DllImport(EngineDll, EntryPoint = "#447", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_SetTransponder(TSetTransponderParams* pParams);

	[DllImport(EngineDll, EntryPoint = "#463", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_CI_Answer(SCIAnswer* pData);

	[DllImport(EngineDll, EntryPoint = "#488", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_GetSettings(SAudioProcessorSettings* Result);

	[DllImport(EngineDll, EntryPoint = "#627", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Playback_Nav_GetTimeShiftStatus(TTimeShiftStatus* pStatus);

	[DllImport(EngineDll, EntryPoint = "#103", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_Last();

	[DllImport(EngineDll, EntryPoint = "#68", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern TChannel* Playback_GetChannelFromTsFile();

	/// <summary>
	/// Bound by exported name rather than by ordinal, as are the other declarations whose
	/// EntryPoint has no '#'. Renaming the C# method has no effect, but the EntryPoint string must
	/// match the export exactly.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "AV_GetSettings", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetSettings(TAVSettings* settings, [MarshalAs(UnmanagedType.U1)] bool bDefault);

	[DllImport(EngineDll, EntryPoint = "#118", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool RemoteControl_GetSettings(SRemoteControlSettings* settings, [MarshalAs(UnmanagedType.U1)] bool bOnlyStatusLine);

	[DllImport(EngineDll, EntryPoint = "Engine_SetOptions", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_SetOptions(TOptions2* Options);

	[DllImport(EngineDll, EntryPoint = "Debug_ShowFilerManagerTree", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Debug_ShowFilerManagerTree(int iGraphId, HWND__* hParent);

	[DllImport(EngineDll, EntryPoint = "Engine_Preinitialization", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_Preinitialization(TPreinitializationParams* par);

	[DllImport(EngineDll, EntryPoint = "Playback_Stop", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_Stop();

	/// <summary>
	/// Both outputs are written through pointers. bool* addresses a one-byte managed bool,
	/// consistent with the U1 marshaling used elsewhere.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "AV_GetVolume", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetVolume(int* pVolume, bool* pMute);

	/// <summary>
	/// The returned HMENU__* has the handle type that GetMenuItemCount, GetMenuItemInfoW and
	/// TrackPopupMenu in this file accept.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "Engine_GetPluginsMenu", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HMENU__* Engine_GetPluginsMenu();

	[DllImport(EngineDll, EntryPoint = "Module_ShowDialog", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Module_ShowDialog(TShowDialogParams* pDialog);

	[DllImport(EngineDll, EntryPoint = "AV_SetPictureColorParams2", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_SetPictureColorParams2(TPictureColorParams* par);

	/// <summary>
	/// Returns a raw TChannel pointer for the graph. Wrapping it goes through the Channel(void*)
	/// constructor, as in HandleAfterChannelChange, which checks for null first.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "Engine_GetCurrentChannel", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern TChannel* Engine_GetCurrentChannel(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "Engine_ChangingApplicationState", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Engine_ChangingApplicationState(EApplicationState.EEnum state);

	[DllImport(EngineDll, EntryPoint = "Engine_Finalization", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Engine_Finalization();

	[DllImport(EngineDll, EntryPoint = "Record_GetTransportPossibility", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetTransportPossibility(STransportPossibility* par);

	[DllImport(EngineDll, EntryPoint = "AV_AudioProcessor_Spectrum_Get", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_AudioProcessor_Spectrum_Get(SSpectrumParameters* Result);

	[DllImport(EngineDll, EntryPoint = "Engine_GetSubChannels", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_GetSubChannels(TDeviceID* DevID, SSubChannelUrlCollecttion* Result);

	[DllImport(EngineDll, EntryPoint = "Engine_Start", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_Start(TStartParams* par);

	[DllImport(EngineDll, EntryPoint = "#126", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool RemoteControl_SetSettings(SRemoteControlSettings* settings);

	/// <summary>
	/// This ordinal also appears on Engine_GetBaseDialogStruct. With ordinal binding, both C#
	/// declarations resolve to whatever single export carries that number.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#130", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AV_EnumDsFilters(TEnumDsFilter* pFilters);

	[DllImport(EngineDll, EntryPoint = "#133", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Playback_GetPlaybackFileName(char* pFileName);

	[DllImport(EngineDll, EntryPoint = "#206", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Debug_GetLastErrorText(char* pBuffer, int ReservedParam);

	[DllImport(EngineDll, EntryPoint = "#295", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Teletext_GetData(int iPageAddres, STeletextPage* PageData);

	/// <summary>
	/// A one-byte bool argument selects physical devices only; the int result is returned raw.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#439", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Device_GetList(TDeviceInfo* DevicesList, [MarshalAs(UnmanagedType.U1)] bool bPhysicalDevicesOnly);

	[DllImport(EngineDll, EntryPoint = "#594", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_SetChannelSubStream(sbyte iStream, TChannel* pChannel, int iParam);

	/// <summary>
	/// The renderer is passed as a TAVSettings.ERenderType enum value, and the capability set comes
	/// back as an EVideoRenderCaps value.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#123", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern EVideoRenderCaps AV_GetRenderSupportedCaps(TAVSettings.ERenderType renderer);

	[DllImport(EngineDll, EntryPoint = "#151", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Device_RFScan(TRFScan* Param);

	[DllImport(EngineDll, EntryPoint = "#289", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_First();

	/// <summary>
	/// A common two-step pattern calls first with cbMultiByte zero to get the required byte count,
	/// then again with a buffer of that size. A cchWideChar of -1 treats the input as
	/// null-terminated and converts the terminator as well.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "WideCharToMultiByte", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WideCharToMultiByte(uint CodePage, uint dwFlags, char* lpWideCharStr, int cchWideChar, sbyte* lpMultiByteStr, int cbMultiByte, sbyte* lpDefaultChar, int* lpUsedDefaultChar);

	/// <summary>
	/// Returns null on failure. A non-null handle must be released with CloseHandle.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "OpenProcess", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

	[DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* GetModuleHandleW(char* lpModuleName);

	/// <summary>
	/// cb is the byte size of the id array, and lpcbNeeded receives the bytes actually written. The
	/// process count is that value divided by four: 400 bytes written means 100 ids. When the
	/// written size equals cb, the array may have been too small.
	/// </summary>
	[DllImport("psapi.dll", EntryPoint = "EnumProcesses", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int EnumProcesses(uint* lpidProcess, uint cb, uint* lpcbNeeded);

	[DllImport("user32.dll", EntryPoint = "GetMenuItemCount", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetMenuItemCount(HMENU__* hMenu);

	/// <summary>
	/// A null hWndParent searches top-level windows, and a null hWndChildAfter starts from the
	/// first child. Null class or title pointers match anything.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "FindWindowExW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HWND__* FindWindowExW(HWND__* hWndParent, HWND__* hWndChildAfter, char* lpszClass, char* lpszWindow);

	/// <summary>
	/// The class named by lpClassName must already be registered, normally through RegisterClassW.
	/// A null result means creation failed.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "CreateWindowExW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HWND__* CreateWindowExW(uint dwExStyle, char* lpClassName, char* lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, HWND__* hWndParent, HMENU__* hMenu, HINSTANCE__* hInstance, void* lpParam);

	/// <summary>
	/// Returns the class atom, or zero on failure; a class name already registered for the same
	/// instance also fails.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "RegisterClassW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ushort RegisterClassW(tagWNDCLASSW* lpWndClass);

	/// <summary>
	/// Calls the target window procedure and waits for it to return. wParam and lParam are declared
	/// here as 32-bit values.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "SendMessageW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SendMessageW(HWND__* hWnd, uint Msg, uint wParam, int lParam);

	/// <summary>
	/// Supplies default handling for any message a custom window procedure does not process itself.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "DefWindowProcW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DefWindowProcW(HWND__* hWnd, uint Msg, uint wParam, int lParam);

	/// <summary>
	/// Unlike memcpy, it handles overlapping source and destination. numberOfElements is the
	/// destination size in bytes, and count bytes are moved.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "memmove_s", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int memmove_s(void* dest, uint numberOfElements, void* src, uint count);

	/// <summary>
	/// The C runtime's C++ allocation entry point, bound by its decorated name. The exported
	/// spelling must match exactly for the binding to resolve.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "??2@YAPAXI@Z", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* @new(uint cb);

	/// <summary>
	/// numberOfElements is the total destination capacity in characters, including the text already
	/// there and the terminator.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "wcscat_s", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcscat_s(char* strDestination, uint numberOfElements, char* strSource);

	/// <summary>
	/// A file handle of INVALID_HANDLE_VALUE gives a section backed by the paging file. A non-null
	/// lpName lets other processes open the same mapping. The returned handle is closed with
	/// CloseHandle after every view is unmapped.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "CreateFileMappingW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* CreateFileMappingW(void* hFile, _SECURITY_ATTRIBUTES* lpFileMappingAttributes, uint fProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, char* lpName);

	/// <summary>
	/// The returned HFONT is a GDI object that must later be passed to DeleteObject.
	/// </summary>
	[DllImport("gdi32.dll", EntryPoint = "CreateFontIndirectW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HFONT__* CreateFontIndirectW(tagLOGFONTW* lplf);

	[DllImport("msvcrt.dll", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void delete(void* pv);

	/// <summary>
	/// Radix may be 2 through 36, and _SizeInWords counts characters. For example, 255 with radix
	/// 16 writes "ff", and 255 with radix 10 writes "255".
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "_itow_s", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int _itow_s(int _Value, char* _DstBuf, uint _SizeInWords, int _Radix);

	/// <summary>
	/// Frees a GDI object such as an HFONT or HBITMAP. It fails while the object is selected into a
	/// device context.
	/// </summary>
	[DllImport("gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DeleteObject(void* ho);

	/// <summary>
	/// Stores the four edges in the order left, top, right, bottom, the same field order
	/// HandleSecondScreenChanged reads from a tagRECT.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "SetRect", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SetRect(tagRECT* lprc, int xLeft, int yTop, int xRight, int yBottom);

	/// <summary>
	/// The second argument is a one-byte bool passed along with the settings pointer.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#161", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_GetSettings(TOSDSettings* result, [MarshalAs(UnmanagedType.U1)] bool bValidateRequestedContols);

	[DllImport(EngineDll, EntryPoint = "#461", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_SetVideoZoom(int iGraphId, int iZoom);

	[DllImport(EngineDll, EntryPoint = "#506", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_SetClipParams(int iGraphId, SRecordStartParams* par);

	/// <summary>
	/// OSD window functions exchange the void* handle that OSD_AddWindow returns. OSD_SetBitmap,
	/// OSD_SetWindowVisible and this call all take that handle.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#672", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_DeleteWindow(void* hWnd);

	[DllImport(EngineDll, EntryPoint = "#676", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_DestroyEnvironment(void* hEnvironment);

	[DllImport(EngineDll, EntryPoint = "#698", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_SetLetterBox(int iGraphId, ChListFormat.ELetterBox.Values eLetterBox);

	/// <summary>
	/// The graph's device is written into caller-owned TDeviceID memory through pResultRef.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#705", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Engine_GetDeviceOfGraph(int iGraphId, TDeviceID* pResultRef);

	[DllImport(EngineDll, EntryPoint = "#732", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_MoveWindow(int iGraphId, tagRECT* pRect);

	[DllImport(EngineDll, EntryPoint = "#711", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_SetWindowVisible(void* hWnd, [MarshalAs(UnmanagedType.U1)] bool bVisible);

	[DllImport(EngineDll, EntryPoint = "#722", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_ParentControlDialogMode(int iGraphId, [MarshalAs(UnmanagedType.U1)] bool bModal);

	[DllImport(EngineDll, EntryPoint = "#734", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_Set3DFormat(int iGraphId, ChListFormat.E3DFormat.Values e3d_mode);

	[DllImport(EngineDll, EntryPoint = "#315", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Record_IsRecording(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#330", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_StopProccessesBeforScanner(TDeviceID* DevID);

	/// <summary>
	/// Takes a graph id and a process id. HandleRecordingStateUpdate delivers the same two kinds of
	/// value as a CGraph and a CRecordProcessID.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#333", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Record_Stop(int iGraphId, int iProcessId);

	[DllImport(EngineDll, EntryPoint = "#196", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int VideoWindow_GetVideoZoom(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#208", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_SetBitmap(void* hWnd, int w, int h, byte* pData);

	/// <summary>
	/// Returns an opaque environment handle. Scanner_ScanTrasponder, Scanner_Terminated and
	/// Scanner_DestroyEnvironment all take this same void* handle.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#356", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* Scanner_CreateEnvironment(TCreateScannerEnvironmentParams* iTunersIDCollection);

	[DllImport(EngineDll, EntryPoint = "#505", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Record_Start(SRecordStartParams* Params);

	[DllImport(EngineDll, EntryPoint = "#358", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Scanner_ScanTrasponder(void* hEnvironment, TTransponderInfo4* Transponder, [MarshalAs(UnmanagedType.U1)] bool bReset);

	/// <summary>
	/// The screenshot path is passed as a raw null-terminated UTF-16 pointer, together with an int
	/// quality value.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "VideoWindow_CreateScreenShot", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_CreateScreenShot(int iGraphId, char* pFileName, int iQuality);

	[DllImport(EngineDll, EntryPoint = "#642", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Playback_IsPaused(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#95", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_SelectGraph(int iGraphId);

	/// <summary>
	/// The caller supplies the buffer and its capacity in buffer_size.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#282", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetCurrentDirectory(char* pBuffer, int buffer_size);

	[DllImport(EngineDll, EntryPoint = "#63", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool VideoWindow_Create(TCreateVideoWindowParams* p);

	[DllImport(EngineDll, EntryPoint = "#217", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_MultiChannelRendering([MarshalAs(UnmanagedType.U1)] bool bMultiChannelRendering);

	[DllImport(EngineDll, EntryPoint = "#278", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetSettings(TRecordSettings* Params);

	[DllImport(EngineDll, EntryPoint = "#302", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_SetCurrentDirectory(char* pDir);

	[DllImport(EngineDll, EntryPoint = "#194", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ChListFormat.E3DFormat.Values VideoWindow_Get3DFormat(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#214", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool OSD_SetSettings(TOSDSettings* result);

	[DllImport(EngineDll, EntryPoint = "#170", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int VideoWindow_GetSetParallax(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#189", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int OSD_GetMaxWindowCount(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#207", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* OSD_AddWindow(int iGraphId, TCreateOSDWindowParams* p);

	[DllImport(EngineDll, EntryPoint = "#653", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool Scanner_PlayTimePmtParser_UpdateCurrentChannel(int iGraphId);

	/// <summary>
	/// The time argument is a TDateTime passed by value, the engine format that
	/// GetUtcTimeFromEngineFormat converts in the other direction.
	/// </summary>
	[DllImport(EngineDll, EntryPoint = "#100", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HBITMAP__* VideoWindow_GetIcon(int iGraphId, TDateTime UtcTime);

	[DllImport(EngineDll, EntryPoint = "#292", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetGraphRecordPossibility(TGraphRecordPossibility* par);

	[DllImport(EngineDll, EntryPoint = "#697", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ChListFormat.ELetterBox.Values VideoWindow_GetLetterBox(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#298", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_GetStatus(TRecordStatus* par);

	[DllImport(EngineDll, EntryPoint = "#303", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Record_SetSettings(TRecordSettings* Params);

	[DllImport(EngineDll, EntryPoint = "#549", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool AV_GetChannelStatus(int iGraphId, TMediaChannelStatus* pParams);

	[DllImport(EngineDll, EntryPoint = "#78", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_CloseGraph(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#334", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_RequestChannelList(TDeviceID* DevIDRef);

	[DllImport(EngineDll, EntryPoint = "#729", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool VideoWindow_SetVideoRatio(int iGraphId, ChListFormat.ERatio.Values eRatio);

	[DllImport(EngineDll, EntryPoint = "#547", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ChListFormat.ERatio.Values VideoWindow_GetVideoRatio(int iGraphId);

	[DllImport(EngineDll, EntryPoint = "#342", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool Scanner_Terminated(void* hEnvironment);

	/// <summary>
	/// Fills pv with a description of the GDI object h. c is the buffer size in bytes, and the
	/// return value is the number of bytes written, zero on failure.
	/// </summary>
	[DllImport("gdi32.dll", EntryPoint = "GetObjectW", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetObjectW(void* h, int c, void* pv);

	/// <summary>
	/// Takes the base address returned by MapViewOfFile. The view has to be unmapped before the
	/// mapping handle is closed.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "UnmapViewOfFile", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int UnmapViewOfFile(void* lpBaseAddress);

	/// <summary>
	/// Returns the base address of a view of a mapping created with CreateFileMappingW. A
	/// dwNumberOfBytesToMap of zero maps from the offset to the end of the mapping.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "MapViewOfFile", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* MapViewOfFile(void* hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

	[DllImport(EngineDll, EntryPoint = "#141", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool GetModuleVersion(char* pInfo, int* value);

	/// <summary>
	/// The scheduler DLL is also bound by ordinal, so these entry points depend on the export
	/// numbering of ProgScheduler.dll.
	/// </summary>
	[DllImport(SchedulerDll, EntryPoint = "#5", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void IProgScheduler_LeaveControl();

	/// <summary>
	/// Combines a one-byte reconnection flag, a status struct the call writes through, a wait in
	/// seconds and a TTimeSpan lifetime passed by value.
	/// </summary>
	[DllImport(SchedulerDll, EntryPoint = "#6", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int IProgScheduler_TryTakeControl([MarshalAs(UnmanagedType.U1)] bool bReconnection, ProgScheduler.SRecordServiceStatus* pStatus, int iConnectionWaitingSeconds, TTimeSpan ControlLifeTimeInSeconds);

	/// <summary>
	/// The new instance pointer comes back through the double pointer ppObject. The bool reports
	/// whether creation succeeded.
	/// </summary>
	[DllImport(SchedulerDll, EntryPoint = "#7", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool IProgScheduler_CreateInstance(ProgScheduler.SCreateInstanceParams* pCreateInstanceParams, ProgScheduler.IProgScheduler** ppObject);

	/// <summary>
	/// Takes the same kind of instance pointer that IProgScheduler_CreateInstance produces.
	/// </summary>
	[DllImport(SchedulerDll, EntryPoint = "#8", SetLastError = true, CharSet = CharSet.None, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void IProgScheduler_DestroyInstance(ProgScheduler.IProgScheduler* hProgScheduler);

	/// <summary>
	/// Zeroes the eight bytes at offset 8 of the struct and returns the same pointer, so the call
	/// can be used inline where the pointer is needed. No other bytes are touched.
	/// </summary>
	internal unsafe static TBuffersStatus.TTransponder.TOpenChannel* InitOpenChannel(TBuffersStatus.TTransponder.TOpenChannel* openChannel)
	{
		*(long*)((nint)openChannel + 8) = 0L;
		return openChannel;
	}

	/// <summary>
	/// Builds four arguments for Engine.OnRecordStatusUpdate. They are a CGraph from the int at
	/// offset 0, a CRecordProcessID from offset 4, the int at offset 12, and a bool from the byte
	/// at offset 8. The argument order therefore differs from the field order. The update is handed
	/// to SyncController_BeginInvoke instead of calling the handler directly.
	/// </summary>
	internal unsafe static void HandleRecordingStateUpdate(CFromEngineBackApi* backApi, SRecordingStateUpdate* s)
	{
		object[] array = new object[4];
		array[0] = new CGraph(*(int*)s);
		array[1] = new CRecord.CRecordProcessID(*(int*)((nint)s + 4));
		array[2] = *(int*)((nint)s + 12);
		array[3] = *(byte*)((nint)s + 8) != 0;
		Engine.m_pSyncControl.SyncController_BeginInvoke(Engine.OnRecordStatusUpdate, array);
	}

	/// <summary>
	/// Shares OnAfterChannelChange with HandleAfterChannelChange, but sends no Channel, the file
	/// name copied from the native string, and true as the last argument. Handlers can tell file
	/// playback from a tuned channel by that flag.
	/// </summary>
	internal unsafe static void HandleAfterFileChannelChange(CFromEngineBackApi* backApi, int id, char* fname)
	{
		if (Engine.OnAfterChannelChange != null)
		{
			object[] array = new object[4];
			array[0] = new CGraph(id);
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

	/// <summary>
	/// A null native channel becomes a null Channel argument instead of a wrapper around a null
	/// pointer. The file name slot is null and the last flag is false, the reverse of
	/// HandleAfterFileChannelChange.
	/// </summary>
	internal unsafe static void HandleAfterChannelChange(CFromEngineBackApi* backApi, int id, TChannel* channel)
	{
		if (Engine.OnAfterChannelChange != null)
		{
			object[] array = new object[4];
			array[0] = new CGraph(id);
			Channel channel2;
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

	/// <summary>
	/// The volume and mute parameters are not placed in the argument array; the handler receives
	/// two null arguments.
	/// </summary>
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

	/// <summary>
	/// GetActionListInfo is called once for the null test and again for the call. A key string is
	/// built from the native pointer only when an action list exists; otherwise the key is reported
	/// as unhandled with false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleRemoteControlKey(CFromEngineBackApi* backApi, char* key)
	{
		if (Engine.GetActionListInfo() != null)
		{
			return Engine.GetActionListInfo().SendRemoteControlKey(new string(key));
		}
		return false;
	}

	/// <summary>
	/// The handler runs directly on the calling thread, not through the sync controller, because
	/// its bool result is returned to the native caller.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleChannelChange(CFromEngineBackApi* backApi, TChannelIdEx* id)
	{
		if (Engine.OnChannelChange != null)
		{
			ChannelID channelID = new ChannelID((void*)id);
			return Engine.OnChannelChange(channelID);
		}
		return false;
	}

	/// <summary>
	/// Copies channels into a native array by having each Channel write itself at successive
	/// 1926-byte slots. For three channels, that means offsets 0, 1926 and 3852, and a return value
	/// of 3. A null list gives 0. A null result_list writes nothing and returns only the count, so
	/// the native side can learn how many entries to allocate before a second call.
	/// </summary>
	internal unsafe static int FillChannelList(CFromEngineBackApi* backApi, ArrayList list, TChannel* result_list)
	{
		if (list == null)
		{
			return 0;
		}
		if (result_list == null)
		{
			return list.Count;
		}
		for (int i = 0; i < list.Count; i++)
		{
			((Channel)list[i]).ToEngineFormat((void*)result_list);
			result_list = (TChannel*)((nint)result_list + 1926L);
		}
		return list.Count;
	}

	/// <summary>
	/// All four Get*Channels callbacks follow one pattern. They ask OnGetChannelList for a sub-list
	/// type and pass the result to FillChannelList; with no handler they return 0 and write
	/// nothing.
	/// </summary>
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
		if (Engine.OnGetChannelList == null)
		{
			return 0;
		}
		return FillChannelList(backApi, Engine.OnGetChannelList(ESubListType.CurrentChannelList), result_list);
	}

	/// <summary>
	/// Wraps each 1926-byte record in the received array as a Channel and sets its ID from the
	/// ushorts at offsets 8 and 6 of that record. The pointer starts 8 bytes into each record, so
	/// ptr - 8 is the record start and ptr - 2 is offset 6. A count of zero or less yields an empty
	/// list. The handler is still raised with it and called directly on this thread.
	/// </summary>
	internal unsafe static void HandleReceiveChannelList(CFromEngineBackApi* backApi, TChannel* ch_list, int count)
	{
		List<Channel> list = new List<Channel>();
		if (0 < count)
		{
			TChannel* ptr = (TChannel*)((nint)ch_list + 8L);
			int num = count;
			do
			{
				Channel item = new Channel((void*)((nint)ptr - 8L));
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

	/// <summary>
	/// Wraps the native menu in a CIMenu and calls the handler directly.
	/// </summary>
	internal unsafe static void HandleCIUpdateMenu(CFromEngineBackApi* backApi, SCIMenu* menu)
	{
		if (CI.OnUpdateMenu != null)
		{
			CI.OnUpdateMenu(new CIMenu(menu));
		}
	}

	/// <summary>
	/// Maps the status int at offset 24 to the managed enum: 0 gives Empty, 1 Inserted, 2 OK, and 3
	/// or any other value Unknow. The slot number is read from offset 20, and the text is a
	/// null-terminated UTF-16 string starting at offset 28.
	/// </summary>
	internal unsafe static void HandleCIStatus(CFromEngineBackApi* backApi, SCISatus* st)
	{
		ECamSlotStatus eCamSlotStatus;
		if (CI.OnStatusText != null)
		{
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
			CI.OnStatusText(*(int*)((nint)st + 20L), eCamSlotStatus, new string((char*)((nint)st + 28L)));
		}
	}

	/// <summary>
	/// The handler gets the int at offset 20 first, then a bool from the byte at 28, then the int
	/// at 24, so the argument order differs from the field order.
	/// </summary>
	internal unsafe static void HandleCIRequestInput(CFromEngineBackApi* backApi, SCIInputRequest* st)
	{
		if (CI.OnRequestInput != null)
		{
			CI.OnRequestInput(*(int*)((nint)st + 20L), *(byte*)((nint)st + 28L) != 0, *(int*)((nint)st + 24L));
		}
	}

	/// <summary>
	/// The graph id is the int at offset 0, and a Channel record starts at offset 4. Because a
	/// channel record spans 1926 bytes, it ends at 4 + 1926 = 1930. The flag byte sits there, and
	/// the ChannelID follows at 1931.
	/// </summary>
	internal unsafe static void HandlePmtParserChannelUpdate(CFromEngineBackApi* backApi, SPmtParserUpdateChannelParams* _params)
	{
		if (Engine.OnPlayTimePmtParserChannelUpdate != null)
		{
			ChannelID channelID = new ChannelID((void*)((nint)_params + 1931));
			Channel channel = new Channel((void*)((nint)_params + 4));
			Engine.OnPlayTimePmtParserChannelUpdate(new CGraph(*(int*)_params), channel, *(byte*)((nint)_params + 1930) != 0, channelID);
		}
	}

	/// <summary>
	/// The device id is at offset 0, and a channel record starts at 13 and ends at 13 + 1926 =
	/// 1939. The pair count is the int at 1940, and keys are ints from 1944 onward. The value for
	/// each key lies 1024 bytes (256 ints) after it. Dictionary.Add throws on a repeated key, and
	/// that exception is not caught here.
	/// </summary>
	internal unsafe static void HandlePatParserSidList(CFromEngineBackApi* backApi, SPatParserSidListParams* _params)
	{
		SPatParserSidListParams* ptr;
		if (Engine.OnPatParserSidListReceive != null)
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			int num = 0;
			if (0 < *(int*)((nint)_params + 1940L))
			{
				ptr = (SPatParserSidListParams*)((nint)_params + 1944L);
				do
				{
					dictionary.Add(*(int*)ptr, *(int*)((nint)ptr + 1024L));
					num++;
					ptr = (SPatParserSidListParams*)((nint)ptr + 4L);
				}
				while (num < *(int*)((nint)_params + 1940L));
			}
			DeviceID deviceID = new DeviceID((void*)_params);
			Channel channel = new Channel((void*)((nint)_params + 13));
			Engine.OnPatParserSidListReceive(deviceID, channel, dictionary);
		}
	}

	/// <summary>
	/// Walks the same 1926-byte records as HandleReceiveChannelList, but starts 6 bytes in and
	/// skips any record whose ushort at offset 4 is zero. For the records kept, the ID comes from
	/// the ushorts at offsets 8 and 6, the same pair and order used in HandleReceiveChannelList.
	/// </summary>
	internal unsafe static void HandlePatScannedChannels(CFromEngineBackApi* backApi, TChannel* channels, int count)
	{
		if (Engine.OnPatReceiveScannedChannels != null)
		{
			List<Channel> list = new List<Channel>();
			if (0 < count)
			{
				TChannel* ptr = (TChannel*)((nint)channels + 6L);
				int num = count;
				do
				{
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

	/// <summary>
	/// Reads a tuner state record; HandleUpdateTunerState and CDeviceInfo.GetSignalState share it.
	/// </summary>
	internal unsafe static CSignalInfo SignalInfoFromEngine(TDeviceTunerState* sr_state)
	{
		CSignalInfo cSignalInfo = new CSignalInfo();
		// The present and locked flags are single bytes at offsets 8 and 9. The quality and the
		// two level values are ints at 20, 12 and 16.
		cSignalInfo.m_bSignalLocked = *(byte*)((nint)sr_state + 9L) != 0;
		cSignalInfo.m_bSignalPresent = *(byte*)((nint)sr_state + 8L) != 0;
		cSignalInfo.m_Quality = *(int*)((nint)sr_state + 20L);
		cSignalInfo.m_LevelPercent = *(int*)((nint)sr_state + 12L);
		cSignalInfo.m_LevelMDecibel = *(int*)((nint)sr_state + 16L);
		// Bit 4 of the flags int at offset 4 says whether the decibel level is valid. A flags
		// value of 0x10 gives 1 here, and 0x08 gives 0.
		int num = (*(int*)((nint)sr_state + 4L) >> 4) & 1;
		cSignalInfo.m_bLevelMDecibelPresent = num != 0;
		// The int at offset 32 is cast straight to the enum without a range check, so an unknown
		// value passes through as an unnamed enum member.
		cSignalInfo.m_NetworkStatus = (CSignalInfo.ENetworkConnectionStatus)(*(int*)((nint)sr_state + 32L));
		cSignalInfo.m_TrafficCounter = *(long*)((nint)sr_state + 24L);
		// Dropped traffic is always reported as zero; only the 64-bit counter at offset 24 is read
		// from the record.
		cSignalInfo.m_DroppedTraffic = 0L;
		cSignalInfo.m_bErrorMessagePresent = *(byte*)((nint)sr_state + 64L) != 0;
		// Bit 8 (0x100) of the same flags int gates the peer count at offset 76. Flags of 0x110
		// give both a valid decibel level and a peer count, while 0x10 leaves m_Peers at -1, which
		// marks the count as absent.
		if ((*(int*)((nint)sr_state + 4L) & 0x100) != 0)
		{
			cSignalInfo.m_Peers = *(int*)((nint)sr_state + 76L);
		}
		else
		{
			cSignalInfo.m_Peers = -1;
		}
		return cSignalInfo;
	}

	internal unsafe static void HandleUpdateTunerState(CFromEngineBackApi* backApi, TDeviceTunerState* sr_state)
	{
		// Requires the leading int to be at least 80. The furthest read in SignalInfoFromEngine is
		// the four-byte field at offset 76, which ends exactly at byte 80. The device id starts at
		// offset 36.
		if ((uint)(*(int*)sr_state) >= 80u && Engine.OnUpdateTunerState != null)
		{
			CSignalInfo cSignalInfo = SignalInfoFromEngine(sr_state);
			DeviceID deviceID = new DeviceID((void*)((nint)sr_state + 36L));
			Engine.OnUpdateTunerState(deviceID, cSignalInfo);
		}
	}

	/// <summary>
	/// The collection wrapper is built from the native pointer during the callback, and the handler
	/// is called directly with the graph id wrapped as a CGraph.
	/// </summary>
	internal unsafe static void HandleUpdateSubChannelsUrls(CFromEngineBackApi* backApi, int id, SSubChannelUrlCollecttion* s)
	{
		if (Engine.OnUpdateSubChannelsUrls != null)
		{
			SubChannelsUrlCollection subChannelsUrlCollection = new SubChannelsUrlCollection(s);
			Engine.OnUpdateSubChannelsUrls(new CGraph(id), subChannelsUrlCollection);
		}
	}

	/// <summary>
	/// Passes page, subpage and count straight to the handler on the calling thread.
	/// </summary>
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
		// Records whose first int is not exactly 8984 are dropped before any other field is read.
		if (*(int*)ev != 8984)
		{
			return;
		}
		// An event is skipped only when both the flag byte at 8982 is zero and the 64-bit value at
		// offset 48 is zero or negative. For example, flag 0 with a value of 5 is processed, and
		// flag 1 with a value of 0 is processed too.
		if (*(byte*)((nint)ev + 8982L) == 0 && *(long*)((nint)ev + 48L) <= 0L)
		{
			return;
		}
		// Any exception from parsing or from the handler is swallowed here, so it never unwinds
		// into the native caller.
		try
		{
			if (EPGStreamManager.OnEpgRecordUpdate != null)
			{
				// The counter is increased before EpgFromEngine runs, so it also counts events
				// whose parsing then throws.
				EPGStreamManager.TotalReceivedCounter = EPGStreamManager.TotalReceivedCounter + 1;
				epgEvent = EPGStreamManager.EpgFromEngine(ev);
				EPGStreamManager.NewEpgEventParams newEpgEventParams = default(EPGStreamManager.NewEpgEventParams);
				newEpgEventParams.FromEIT = true;
				// The two ushorts at 8972 and 8970 become NID_SourceID and TID. The channel id is
				// read in engine format from offset 4, and the same flag byte at 8982 is passed on
				// as m_bIsStateText.
				newEpgEventParams.NID_SourceID = *(ushort*)((nint)ev + 8972L);
				newEpgEventParams.TID = *(ushort*)((nint)ev + 8970L);
				newEpgEventParams.ChannelID.FromEngineFormat((void*)((nint)ev + 4L));
				newEpgEventParams.m_bIsStateText = *(byte*)((nint)ev + 8982L) != 0;
				EPGStreamManager.OnEpgRecordUpdate(newEpgEventParams, epgEvent);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Both the handler and the sync controller must exist. The restart notice is then invoked
	/// through the controller with an empty argument array.
	/// </summary>
	internal unsafe static void HandleEngineRestart(CFromEngineBackApi* backApi)
	{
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

	/// <summary>
	/// The from pointer is not forwarded; the handler receives only the boxed after_lock flag.
	/// </summary>
	internal unsafe static void HandleScannerEvent(CFromEngineBackApi* backApi, void* from, [MarshalAs(UnmanagedType.U1)] bool after_lock)
	{
		if (Engine.OnScannerEvent != null && Engine.m_pSyncControl != null)
		{
			object[] array = new object[1];
			array[0] = after_lock;
			Engine.m_pSyncControl.SyncController_Invoke(Engine.OnScannerEvent, array);
		}
	}

	/// <summary>
	/// The bitmap handle is read as a 32-bit value at offset 36. A zero handle gives a null image.
	/// Otherwise Image.FromHbitmap creates a new managed Bitmap from it. The result code is the int
	/// at offset 0, and the ChannelID starts at offset 4.
	/// </summary>
	internal unsafe static void HandleMosaicImageReceive(CFromEngineBackApi* backApi, SMosaicImage* mr)
	{
		if (Engine.OnMosaicImageReceive != null)
		{
			uint num = (uint)(*(int*)((nint)mr + 36L));
			Bitmap image;
			if (num == 0)
			{
				image = null;
			}
			else
			{
				image = Image.FromHbitmap((IntPtr)(long)num);
			}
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
			Engine.m_pSyncControl.SyncController_BeginInvoke(Engine.OnTimeShiftOverfill, array);
		}
	}

	/// <summary>
	/// The rect is read in tagRECT order: left at 0, top at 4, right at 8 and bottom at 12. A null
	/// rect, or one whose right is not greater than left or whose bottom is not greater than top,
	/// leaves Rectangle.Empty. For example, left 0, top 0, right 1920, bottom 1080 becomes a 1920
	/// by 1080 rectangle.
	/// </summary>
	internal unsafe static void HandleSecondScreenChanged(CFromEngineBackApi* backApi, int id, tagRECT* rect)
	{
		if (Engine.OnSecondScreenChanged != null && Engine.m_pSyncControl != null)
		{
			object[] array = new object[2];
			array[0] = new CGraph(id);
			array[1] = Rectangle.Empty;
			if (rect != null)
			{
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
			// Name, genre and description are null-terminated UTF-16 strings starting at offsets
			// 0, 400 and 700. The web site at offset 500 is a single-byte string instead.
			channelTextInfo.m_Name = new string((char*)s);
			channelTextInfo.m_Genre = new string((char*)((nint)s + 400));
			channelTextInfo.m_Description = new string((char*)((nint)s + 700));
			sbyte* webSite = (sbyte*)((nint)s + 500);
			// Scans for the zero terminator to get the web site's byte length, because the string
			// constructor used next needs an explicit length to decode UTF-8.
			sbyte* end = webSite;
			while (*end != 0)
			{
				end++;
			}
			channelTextInfo.m_WebSite = new string(webSite, 0, (int)(end - webSite), Encoding.UTF8);
			channelTextInfo.m_bAudioPresent = *(byte*)((nint)s + 1100) != 0;
			channelTextInfo.m_bVideoPresent = *(byte*)((nint)s + 1101) != 0;
			channelTextInfo.m_BitrateBPS = *(int*)((nint)s + 1104);
			channelTextInfo.m_bFirstMarkOnChannel = *(byte*)((nint)s + 1108) != 0;
			channelTextInfo.m_bTimeShiftOverNetModule = *(byte*)((nint)s + 1109) != 0;
			channelTextInfo.m_ContectSize = *(long*)((nint)s + 1112);
			// The 64-bit duration at offset 1120 is divided by 10000, the number of 100-nanosecond
			// ticks in a millisecond. For example, 600000000 becomes 60000 ms, one minute. The
			// quotient is narrowed to int before the conversion.
			TimeSpan contectDuration = TimeSpan.FromMilliseconds((double)(int)(*(long*)((nint)s + 1120) / 10000L));
			channelTextInfo.m_ContectDuration = contectDuration;
			// The channel record starts at offset 1132 and the graph id is the int just before it,
			// at 1128.
			channelTextInfo.m_Channel = new Channel((void*)((nint)s + 1132));
			channelTextInfo.m_GraphID = new CGraph(*(int*)((nint)s + 1128));
			Engine.OnChannelInformationFromStream(channelTextInfo);
		}
	}

	/// <summary>
	/// A null text pointer becomes an empty string, so the handler never receives null for it. The
	/// handler's bool goes straight back to the native caller.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleAskAccessAuthentication(CFromEngineBackApi* backApi, TChannel* channel, char* r)
	{
		if (Engine.OnAskAccessAuthentication != null)
		{
			Channel channel2 = new Channel((void*)channel);
			string text;
			if (r == null)
			{
				text = string.Empty;
			}
			else
			{
				text = new string(r);
			}
			return Engine.OnAskAccessAuthentication(channel2, text);
		}
		return false;
	}

	/// <summary>
	/// Returns true as soon as the update has been handed to SyncController_BeginInvoke. The result
	/// therefore only says a handler exists, not that it has run or succeeded.
	/// </summary>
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
			return true;
		}
		return false;
	}

	/// <summary>
	/// Forwards to GetObjectW with the same arguments and returns its byte count unchanged.
	/// </summary>
	internal unsafe static int GetObject(void* hgdiobj, int cbBuffer, void* lpvObject)
	{
		return GetObjectW(hgdiobj, cbBuffer, lpvObject);
	}

	/// <summary>
	/// Returns 1 when a handler exists and the command has been handed to
	/// SyncController_BeginInvoke, otherwise 0. The native command value is cast to the managed
	/// ECommand without a range check.
	/// </summary>
	internal unsafe static int HandleSchedulerCommand(Win.Scheduler.CBackApiHalpper* backApi, int ItemID, ProgScheduler.ECommand.Values cmd, char* param)
	{
		if (Win.Scheduler.List.OnDoCommand != null)
		{
			object[] array = new object[3];
			array[0] = ItemID;
			array[1] = (Win.Scheduler.ECommand)cmd;
			array[2] = new string(param);
			Engine.m_pSyncControl.SyncController_BeginInvoke(Win.Scheduler.List.OnDoCommand, array);
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// The ChannelID is read from offset 0 and the reminder text from offset 32. A TDateTime sits
	/// at 4032, and a tick count at 4040 becomes the duration through TimeSpan.FromTicks. Any
	/// exception while building the parameters makes the method return false.
	/// </summary>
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
				sReminderParams.m_Text = new string((char*)((nint)_params + 32));
				DateTime utcStartTime = GetLocalTimeFromEngineFormat(*(TDateTime*)((nint)_params + 4032));
				sReminderParams.m_UtcStartTime = utcStartTime;
				TimeSpan duration = TimeSpan.FromTicks(*(long*)((nint)_params + 4040));
				sReminderParams.m_Duration = duration;
				array = new object[2]
				{
					ItemID,
					sReminderParams
				};
				Engine.m_pSyncControl.SyncController_BeginInvoke(Win.Scheduler.List.OnDoRemainder, array);
				return true;
			}
			catch
			{
			}
		}
		return false;
	}

	/// <summary>
	/// The graph id is at offset 0, the file name is UTF-16 text from offset 4, the end-of-clip
	/// TDateTime is at 2004, and the after-finish action is the int at 2012. A null channel id
	/// leaves m_ChannelID unset. Invoke2 returns the handler's result. It is unboxed as a ulong and
	/// narrowed to int, so any other result type throws, the exception is caught, and the method
	/// returns 0.
	/// </summary>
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
				cStartRecordParameters.m_ActionAfterFinish = (Win.Scheduler.ECommand)(*(int*)((nint)_params + 2012L));
				if (id != null)
				{
					ChannelID channelID = new ChannelID((void*)id);
					cStartRecordParameters.m_ChannelID = channelID;
				}
				cStartRecordParameters.m_FileName = new string((char*)((nint)_params + 4L));
				cStartRecordParameters.m_Graph = new CGraph(*(int*)_params);
				cStartRecordParameters.m_SchedulerID = ItemID;
				DateTime utcEndOfClip = GetUtcTimeFromEngineFormat(*(TDateTime*)((nint)_params + 2004L));
				cStartRecordParameters.m_UtcEndOfClip = utcEndOfClip;
				array = new object[1]
				{
					cStartRecordParameters
				};
				obj = Engine.m_pSyncControl.SyncController_Invoke2(Win.Scheduler.List.OnStartRecord, array);
				return (int)(ulong)obj;
			}
			catch
			{
			}
		}
		return 0;
	}

	/// <summary>
	/// The provider count is the int at offset 32. Entries start at 36, each 112 bytes long, so the
	/// third provider begins at 36 + 2 × 112 = 260. The mode is the int at 596, and the ChannelID
	/// is read from offset 0. The result is the id of the CGraph the handler returns, or -1 when it
	/// returns null or no handler exists.
	/// </summary>
	internal unsafe static int HandleSchedulerSetChannel(Win.Scheduler.CBackApiHalpper* backApi, int ItemID, ProgScheduler.TSetChannelParams* _params)
	{
		if (Win.Scheduler.List.OnSetChannel != null)
		{
			List<CProviderParams> providers = new List<CProviderParams>();
			int num = 0;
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
			array[1] = (Win.Scheduler.ESetChannelMode)(*(int*)((nint)_params + 596L));
			ChannelID channelID = new ChannelID((void*)_params);
			array[2] = channelID;
			array[3] = providers;
			object obj = Engine.m_pSyncControl.SyncController_Invoke2(Win.Scheduler.List.OnSetChannel, array);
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

	/// <summary>
	/// Always returns true, whether or not a handler was attached; the handler receives two null
	/// arguments.
	/// </summary>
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
		return true;
	}

	/// <summary>
	/// Always returns true. The native error value is cast to the managed EError and passed as the
	/// only argument.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleSchedulerError(Win.Scheduler.CBackApiHalpper* backApi, int ItemID, ProgScheduler.EErrors.Values er)
	{
		if (Win.Scheduler.List.OnError != null)
		{
			object[] array = new object[1];
			array[0] = (Win.Scheduler.EError)er;
			Engine.m_pSyncControl.SyncController_BeginInvoke(Win.Scheduler.List.OnError, array);
		}
		return true;
	}

	/// <summary>
	/// Ignores every argument and always returns true; no managed event is raised for item state
	/// changes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HandleSchedulerItemState(Win.Scheduler.CBackApiHalpper* backApi, [MarshalAs(UnmanagedType.U1)] bool start, TDateTime start_Utctime, Win.Scheduler.SItem* Item)
	{
		return true;
	}
}
