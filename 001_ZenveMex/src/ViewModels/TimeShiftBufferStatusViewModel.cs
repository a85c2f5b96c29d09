/*
 * Fills a TimeShiftBufferStatusModel with readings from HybridTimeShift._m, the current video
 * graph and the engine's time-shift settings. UpdateStatus refreshes the percentage used, the time
 * strings and the recording flag. ShownUpdate runs UpdateStatus and then sets the configured
 * buffer size. Times are stored as strings in the "T" pattern.
 */
using System;
using ProgDvbEngine;
using CPC.Engines;
using ProgDvbNet;
using ProgDvbCommon;
using ZenveMex.Models;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
	internal class TimeShiftBufferStatusViewModel : BaseViewModel
	{
		private TimeShiftBufferStatusModel model;

		public TimeShiftBufferStatusViewModel()
		{
			model = new TimeShiftBufferStatusModel();
		}

		public TimeShiftBufferStatusModel Model
		{
			get { return model; }
		}

		public void UpdateStatus()
		{
			model.BufferUsed = (int)ProgDvbNet.HybridTimeShift._m.BufferUsedInPecent;
			// When disabled, the time fields and IsEnabledViewTime keep whatever values they had
			// before.
			if (ProgDvbNet.HybridTimeShift._m.Enabled)
			{
				if (ProgDvbNet.HybridTimeShift._m.UtcRecordTime != DateTime.MinValue)
				{
					model.RecordTime = ProgDvbNet.HybridTimeShift._m.UtcRecordTime.ToString("T");
				}
				else
				{
					model.RecordTime = "00:00:00";
				}
				// Equal begin and end times mean an empty range, so all three times show zeros.
				if (ProgDvbNet.HybridTimeShift._m.UtcBeginTime == ProgDvbNet.HybridTimeShift._m.UtcEndTime)
				{
					model.BeginTime = "00:00:00";
					model.EndTime = "00:00:00";
					model.ViewTime = "00:00:00";
				}
				else
				{
					model.BeginTime = ProgDvbNet.HybridTimeShift._m.UtcBeginTime.ToLocalTime().ToString("T");
					model.EndTime = ProgDvbNet.HybridTimeShift._m.UtcEndTime.ToLocalTime().ToString("T");
					model.ViewTime = ProgDvbNet.HybridTimeShift._m.UtcViewTime.ToLocalTime().ToString("T");
				}
				model.IsEnabledViewTime = (ProgDvbNet.HybridTimeShift._m.UtcViewTime != DateTime.MinValue);
			}

			CGraph graph = VideoWindowList.Instance().GetCurrrentGraphID();
			// This is false if there is no current graph or IsAnyRecordingInGraph returns null.
			model.IsEnabledRecordTime = (graph != null) && (graph.IsAnyRecordingInGraph() != null);
		}

		public void ShownUpdate()
		{
			UpdateStatus();
			if (CPC.Engines.EnginesSettings.TimeShift.m_TsMode == ETimeShiftMode.NoBuffer)
			{
				Model.BufferSize = "";
				Model.IsEnabledBuffer = false;
			}
			else
			{
				// Shifting right by 20 divides by 1048576, so 104857600 becomes "100".
				Model.BufferSize = (CPC.Engines.EnginesSettings.TimeShift.m_TsBufferSize >> 20).ToString();
				Model.IsEnabledBuffer = true;
			}
		}
	}
}
