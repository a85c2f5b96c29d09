/*
 * Declares the engine's records as structs whose StructLayout fixes their byte size, so sizeof,
 * stackalloc and pointer steps over them come out in the engine's bytes. Most carry no fields. The
 * date, time span, Win32 menu item and rectangle types carry named fields. Several outer structs
 * only scope nested record or enum types.
 */
using System.Runtime.InteropServices;

// The engine's native types, as the imports and back-calls in Module1 name them. Their fields are
// read and written by offset (the offsets are given where they are read), so each type only fixes
// its size; the ones that are only passed as pointers are left empty.

/// <summary>The engine's channel record; its fields are read by BaseTypes.Channel.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 1926)] internal struct TChannel { }
/// <summary>Engine form of BaseTypes.ChannelID.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 32)] internal struct TChannelIdEx { }
/// <summary>Engine form of BaseTypes.DeviceID.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 13)] internal struct TDeviceID { }
/// <summary>
/// Pack = 1 gives these records one-byte alignment, and Size gives the exact byte count. So sizeof
/// returns that count and an array of them has no gaps. Changing a Size changes every buffer made
/// from the type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 80)] internal struct TDeviceTunerState { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8984)] internal struct SEpgEvent { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 16)] internal struct SRecordingStateUpdate { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 1963)] internal struct SPmtParserUpdateChannelParams { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 3992)] internal struct SPatParserSidListParams { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 540)] internal struct SCISatus { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 32)] internal struct SCIInputRequest { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 27160)] internal struct SCIMenu { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 40)] internal struct SMosaicImage { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 3058)] internal struct SChannelTextInfo { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 2016)] internal struct SRecordStartParams { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 112)] internal struct TProviderParams { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 1256)] internal struct TDeviceInfo { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 968)] internal struct TMediaProperties2 { }
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 792)] internal struct SNitDeliverySystemInfo { }
/// <summary>Read by SubChannelsUrlCollection; see its constructor for the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 2008)] internal struct SSubChannelUrlCollecttion { }

/// <summary>
/// These name native types that the shown code uses only through pointers, such as hSubMenu below.
/// Size = 1 is the size C# already gives a struct with no fields.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CFromEngineBackApi { }
/// <summary>
/// HWND__, HMENU__ and the others ending in two underscores mirror the Win32 handle tags, so an
/// HWND__* holds a window handle the way the native prototype types it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct HMENU__ { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct HICON__ { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct HFONT__ { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct HBITMAP__ { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct tagWNDCLASSW { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct tagLOGFONTW { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _SECURITY_ATTRIBUTES { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SBase { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TOptions2 { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TOSDSettings { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TRecordSettings { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SUsalsSettings { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SRemoteControlSettings { }
/// <summary>AudioProcessor.Equalizer_GetBands gives the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 44)] internal struct SEqualizerParameters { }
/// <summary>AV.IsAudioProcessorPressent gives the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4)] internal struct SAudioProcessorSettings { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TTransponderInfo4 { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TTimeShiftStatus { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TStringItem { }
/// <summary>
/// TStartParams, TPreinitializationParams, STeletextSettings and STeletextPage set a real size but
/// no Pack. With no fields there is no padding for Pack to change, so sizeof still gives the stated
/// count.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct TStartParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TShowDialogParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TShowDevDialogParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TShowFilterPropertyDlgParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TSetTransponderParams { }
/// <summary>Engine_SetChannel's parameters; Engine.SetChannel gives the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 608)] internal struct TSetChannelParams { }
/// <summary>Record_GetStatus's record; CRecord.GetStatus gives the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 2048)] internal struct TRecordStatus { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TRFScan { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TPreinitializationParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TPictureColorParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TMisInfo { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TMediaChannelStatus { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TGraphRecordPossibility { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TEnumDsFilter { }
/// <summary>VideoWindow_Create's parameters; CVideoWindow.Create gives the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 32)] internal struct TCreateVideoWindowParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TCreateOSDWindowParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TBlindScannerStepParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TAboutEngine { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct STransportPossibility { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct STeletextSettings { }
[StructLayout(LayoutKind.Sequential, Size = 1044)] internal struct STeletextPage { }
/// <summary>AudioProcessor.ApSpecterGetValues gives the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 264)] internal struct SSpectrumParameters { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SMosaicRequestParams { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SDiseqCommand { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SCIAnswer { }

/// <summary>Engine date and time: a day count from 1899-12-30, UTC, as a double.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)] internal struct TDateTime { public double m_Value; }

/// <summary>Engine time span: 100 ns units.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)] internal struct TTimeSpan { public long m_Ticks; }

/// <summary>The Win32 MENUITEMINFOW record.</summary>
[StructLayout(LayoutKind.Sequential)] internal unsafe struct tagMENUITEMINFOW
{
	/// <summary>
	/// Mirrors the Win32 record member for member. cbSize must hold the record's size before a
	/// call, and fMask selects which members the call reads or fills. dwTypeData with cch gives the
	/// text buffer and its length in characters.
	/// </summary>
	public uint cbSize; public uint fMask; public uint fType; public uint fState; public uint wID;
	/// <summary>
	/// In a 64-bit process the five uints take 20 bytes, and hSubMenu starts at 24 after 4 bytes of
	/// padding. Pack = 1 would drop that padding. With default layout, cbSize comes to 80 in a
	/// 64-bit process and 48 in a 32-bit one.
	/// </summary>
	public HMENU__* hSubMenu; public void* hbmpChecked; public void* hbmpUnchecked; public void* dwItemData;
	public char* dwTypeData; public uint cch; public void* hbmpItem;
}

/// <summary>
/// The Win32 RECT: four edges, with width = right - left and height = bottom - top.
/// </summary>
[StructLayout(LayoutKind.Sequential)] internal struct tagRECT { public int left; public int top; public int right; public int bottom; }

/// <summary>
/// Public, unlike the other types here, so code outside this assembly can name it and its nested
/// 404-byte ID record.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 816)] public struct TModuleInfo
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 404)] public struct ID { }
}

/// <summary>VideoWindow_EnumGraphs's list; Engine.GetGraphDescriptionList gives the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 32656)] internal struct TEnumGraphDesctiptions
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 2040)] internal struct TItem { }
}

/// <summary>
/// Has no StructLayout or size of its own and only scopes the 20-byte SSocket record, named
/// SInputTrafficInfo.SSocket. TCreateScannerEnvironmentParams, TBuffersStatus.TTransponder and
/// TAVSettings scope their nested types the same way.
/// </summary>
internal struct SInputTrafficInfo
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 20)] internal struct SSocket { }
}

internal struct TCreateScannerEnvironmentParams
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 13)] internal struct TChannelsBuffer { }
}

/// <summary>AV_GetBufferInfo's status head; AV.IsSyncRecording gives the layout.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 16)] internal struct TBuffersStatus
{
	internal struct TTransponder
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 16)] internal struct TOpenChannel { }
	}
}

/// <summary>
/// An enum with no members still takes any int value by cast, so engine values pass through
/// unchanged.
/// </summary>
internal struct TAVSettings
{
	internal enum ERenderType { }
}

internal enum EVideoRenderCaps { }
/// <summary>
/// Each outer struct only scopes its EEnum, so code writes EApplicationState.EEnum, as ChListFormat
/// does with ERatio.Values.
/// </summary>
internal struct EApplicationState { internal enum EEnum { } }
internal struct EDeviceAttribute { internal enum EEnum { } }
internal struct EModuleAttribute { internal enum EEnum { } }
internal struct EModuleType { internal enum EEnum { } }

namespace AllLevelsApi { }
