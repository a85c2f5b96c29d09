/*
 * Reads scan results from a native channel buffer. DeliverySystemInfo copies one 792-byte
 * delivery-system record at fixed byte offsets. CScanner keeps a native environment pointer and a
 * buffer that lives either in a mapped shared-memory section, when m_hSharedMemory is set, or in
 * native heap memory. Channels are read from the buffer incrementally, and delivery-system records
 * are found at its end.
 */
using Microsoft.VisualC;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ProgDvbEngine
{
	public class DeliverySystemInfo
	{
		public ushort m_NID;

		public ushort m_TID;

		public int[] m_Freq;

		public int m_SymbolRate;

		public BaseTypes.EModulationValues m_Modulation;

		public bool m_IsVertialPolarization;

		public bool m_IsCircual;

		public bool m_IsDvbS2;

		public BaseTypes.EFecValues m_FEC;

		public BaseTypes.ERollOffValues m_RollOff;

		public BaseTypes.ETunerTypes m_TunerType;

		public int m_SatPosition;

		internal unsafe void FromEngine(SNitDeliverySystemInfo* st)
		{
			this.m_NID = *(ushort*)st;
			this.m_TID = *(ushort*)((void*)((long)st + 2L));
			// The count at offset 772 sizes the array, and frequencies are read as ints from
			// offset 516. A count of 0 leaves m_Freq null rather than empty, so callers must check
			// for null.
			if (*(int*)((void*)((long)st + 772L)) != 0)
			{
				this.m_Freq = new int[*(int*)((void*)((long)st + 772L))];
			}
			else
			{
				this.m_Freq = null;
			}
			int num = 0;
			if (0 < *(int*)((void*)((long)st + 772L)))
			{
				SNitDeliverySystemInfo* ptr = (SNitDeliverySystemInfo*)((void*)((long)st + 516L));
				do
				{
					this.m_Freq[num] = *(int*)ptr;
					num++;
					ptr = (SNitDeliverySystemInfo*)((void*)((long)ptr + 4L));
				}
				while (num < *(int*)((void*)((long)st + 772L)));
			}
			this.m_SymbolRate = *(int*)((void*)((long)st + 776L));
			this.m_Modulation = (BaseTypes.EModulationValues)(*(sbyte*)((void*)((long)st + 780L)));
			this.m_IsVertialPolarization = (*(byte*)((void*)((long)st + 781L)) != 0);
			this.m_IsCircual = (*(byte*)((void*)((long)st + 782L)) != 0);
			this.m_IsDvbS2 = (*(byte*)((void*)((long)st + 783L)) != 0);
			this.m_FEC = (BaseTypes.EFecValues)(*(byte*)((void*)((long)st + 784L)));
			this.m_RollOff = (BaseTypes.ERollOffValues)(*(sbyte*)((void*)((long)st + 785L)));
			this.m_TunerType = (BaseTypes.ETunerTypes)(*(byte*)((void*)((long)st + 786L)));
			this.m_SatPosition = (int)(*(ushort*)((void*)((long)st + 788L)));
		}
	}

	public class CScanner : IDisposable
	{
		private int m_ResultChannelCount;

		private int m_LastResultChannelCount;

		private unsafe void* m_pEnvironment;

		private bool m_bExclusiveMode;

		private bool m_bSingleServiceMode;

		private bool m_bAsyncMode;

		private unsafe void* m_hSharedMemory;

		private unsafe TCreateScannerEnvironmentParams.TChannelsBuffer* m_pBuffer;

		private int m_BufferSize;

		/// <summary>
		/// With a shared-memory handle, the view is unmapped and the handle closed; without one,
		/// the buffer is deleted as heap memory. Both pointers are nulled, so a repeat call does
		/// nothing.
		/// </summary>
		private unsafe void ReleaseSharedMemory()
		{
			if (this.m_hSharedMemory != null)
			{
				if (this.m_pBuffer != null)
				{
					Module1.UnmapViewOfFile(this.m_pBuffer);
					this.m_pBuffer = null;
				}
				void* ptr = this.m_hSharedMemory;
				if (ptr != null)
				{
					Module1.CloseHandle(ptr);
					this.m_hSharedMemory = null;
				}
			}
			else if (this.m_pBuffer != null)
			{
				Module1.delete(this.m_pBuffer);
				this.m_pBuffer = null;
			}
		}

		public unsafe CScanner([MarshalAs(UnmanagedType.U1)] bool exclusiveMode, [MarshalAs(UnmanagedType.U1)] bool singleServiceMode, [MarshalAs(UnmanagedType.U1)] bool async)
		{
			this.m_LastResultChannelCount = 0;
			this.m_ResultChannelCount = 0;
			this.m_pEnvironment = null;
			this.m_bExclusiveMode = exclusiveMode;
			this.m_bSingleServiceMode = singleServiceMode;
			this.m_bAsyncMode = async;
			this.m_hSharedMemory = null;
			this.m_pBuffer = null;
			this.m_BufferSize = 0;
		}

		private void CleanUp()
		{
			this.ReleaseSharedMemory();
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetChannelsAfterScan(List<BaseTypes.Channel> list, [MarshalAs(UnmanagedType.U1)] bool bReceiveAllChannels, ref bool @lock)
		{
			// The int at offset 4 is the channel count, negative on failure; the byte at 12 is the
			// lock flag; channel records of 1926 bytes each start at offset 13.
			void* ptr = (void*)((long)this.m_pBuffer + 13L);
			// The lock flag is written before the count check, so it is updated even when false is
			// returned.
			@lock = (*(byte*)((void*)((long)this.m_pBuffer + 12L)) != 0);
			bool result;
			if (*(int*)((void*)((long)this.m_pBuffer + 4L)) < 0)
			{
				result = false;
			}
			else
			{
				if (bReceiveAllChannels)
				{
					list.Clear();
					this.m_LastResultChannelCount = 0;
				}
				// m_LastResultChannelCount remembers how far earlier calls read, so only new
				// records are appended. A first call with count 5 adds records 0 to 4, and a later
				// call with count 8 adds 5 to 7. Records whose 16-bit value at offset 4 is zero
				// are skipped but still counted.
				if (this.m_LastResultChannelCount < *(int*)((void*)((long)this.m_pBuffer + 4L)))
				{
					do
					{
						void* ptr2 = (void*)((long)ptr + (long)this.m_LastResultChannelCount * 1926L);
						if (*(short*)((void*)((long)ptr2 + 4L)) != 0)
						{
							list.Add(new BaseTypes.Channel(ptr2));
						}
						this.m_LastResultChannelCount++;
					}
					while (this.m_LastResultChannelCount < *(int*)((void*)((long)this.m_pBuffer + 4L)));
				}
				result = true;
			}
			return result;
		}

		public unsafe void DestroyEnvironment()
		{
			void* ptr = this.m_pEnvironment;
			if (ptr != null)
			{
				Module1.Scanner_DestroyEnvironment(ptr);
			}
			this.m_pEnvironment = null;
			this.ReleaseSharedMemory();
		}

		public unsafe void Terminate()
		{
			void* ptr = this.m_pEnvironment;
			if (ptr != null)
			{
				// Only signals the environment; unlike DestroyEnvironment, it keeps both the
				// pointer and the buffer.
				Module1.Scanner_Terminated(ptr);
			}
		}

		public unsafe List<DeliverySystemInfo> GetDeliverySystemInfoList()
		{
			DeliverySystemInfo item;
			List<DeliverySystemInfo> list = new List<DeliverySystemInfo>();
			TCreateScannerEnvironmentParams.TChannelsBuffer* ptr = this.m_pBuffer;
			int num = *(int*)((void*)((long)ptr + 8L));
			if (num > 0)
			{
				// The int at offset 0 marks where the delivery records end, so the first record
				// starts count times 792 bytes before it. With an end of 10000 and a count of 2,
				// it starts at 8416.
				SNitDeliverySystemInfo* ptr2 = (SNitDeliverySystemInfo*)((void*)((long)ptr - 792L * (long)num + (long)(*(int*)ptr)));
				int num2 = 0;
				if (0 < num)
				{
					do
					{
						item = new DeliverySystemInfo();
						item.FromEngine(ptr2);
						list.Add(item);
						ptr2 = (SNitDeliverySystemInfo*)((void*)((long)ptr2 + 792L));
						num2++;
					}
					while (num2 < *(int*)((void*)((long)this.m_pBuffer + 8L)));
				}
			}
			return list;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool c)
		{
			// Disposing releases only the buffer; the native environment is destroyed only by
			// DestroyEnvironment.
			if (c)
			{
				this.ReleaseSharedMemory();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
