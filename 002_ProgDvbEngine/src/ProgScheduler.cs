using System;
using System.Runtime.InteropServices;

namespace ProgScheduler
{
	// The scheduler's native types, as Module1 names them; read by offset where they are used.

	/// <summary>ChannelID@0; w[2000] text@32; TDateTime start@4032; i64 duration in 100 ns units@4040.</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4048)] internal struct SReminderParams { }

	/// <summary>ChannelID@0; i32 provider count@32; TProviderParams[5]@36; i32 set-channel mode@596.</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 600)] internal struct TSetChannelParams { }

	/// <summary>
	/// The scheduler instance, a C++-style interface: its first member points to its method table,
	/// whose entries (cdecl, the instance first) are at the slots below. Items are SItem records.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)] internal unsafe struct IProgScheduler
	{
		public IntPtr* vtbl;

		/// <summary>int AddItem(IProgScheduler*, SItem*): adds, or replaces the item with its id (0: a new id); returns the id, 0 on failure.</summary>
		internal const int AddItem = 0;
		/// <summary>bool DeleteItem(IProgScheduler*, int id).</summary>
		internal const int DeleteItem = 1;
		/// <summary>int GetItems(IProgScheduler*, SItem* items, int max): copies up to max items; returns the item count.</summary>
		internal const int GetItems = 2;
	}
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SRecordServiceStatus { }
	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct SCreateInstanceParams { }

	/// <summary>Engine forms of Win.Scheduler.ECommand and EError; the numbers are the same.</summary>
	internal struct ECommand { internal enum Values { } }
	internal struct EErrors { internal enum Values { } }
}

namespace Win.Scheduler
{
	/// <summary>The scheduler's back-call object, handed to each scheduler handler.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CBackApiHalpper { }
}
