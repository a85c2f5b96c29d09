namespace ChListFormat
{
	/// <summary>
	/// The engine's channel record (1926 bytes); BaseTypes.Channel reads and writes it.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1, Size = 1926)]
	internal struct TChannelInfoStruct { }

	/// <summary>Engine forms of the video ratio, letterbox and 3D format; values as in BaseTypes.</summary>
	internal struct ERatio { internal enum Values : sbyte { } }
	internal struct ELetterBox { internal enum Values : sbyte { } }
	internal struct E3DFormat { internal enum Values : byte { } }
}
