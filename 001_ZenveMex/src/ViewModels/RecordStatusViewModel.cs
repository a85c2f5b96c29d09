/*
 * Builds the display text for the recording running in one graph: elapsed time, file size and file
 * name, exposed through change-notifying properties. UpdateStatus asks the graph for a recording
 * and its status each time it is called, so the owner decides how often to refresh. With no
 * recording or no status, only FileName is cleared; Elapsed and FileSize keep their previous text.
 */
using System;
using ProgDvbEngine;
using ProgDvbNet;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    public class RecordStatusViewModel : BaseViewModel
    {
        private CGraph _graph;
        private string _elapsed;
        private string _freeOnDisk;
        private string _fileSize;
        private string _fileName;

        public RecordStatusViewModel()
        {
        }

        /// <summary>
        /// Computes the text right away, so the view has values before the first refresh.
        /// </summary>
        public RecordStatusViewModel(CGraph graph)
        {
            _graph = graph;
            UpdateStatus();
        }

        public void UpdateStatus()
        {
            var recordProcessID = _graph.IsAnyRecordingInGraph();
            var StatusData = recordProcessID == null ? null : recordProcessID.GetStatus();
            if (StatusData == null)
            {
                FileName = string.Empty;
                return;
            }

            #region Duration
            // Measured from the UTC start time. For example, 1 day, 2 h, 3 min and 4 s gives "1
            // 02:03:04", while anything under a day shows only "02:03:04".
            var nDuration = DateTime.UtcNow - StatusData.m_UtcStartTime;
            string sDuration = String.Format("{0:00}:{1:00}:{2:00}",
                                     nDuration.Hours, nDuration.Minutes, nDuration.Seconds);
            if (nDuration.Days > 0)
                sDuration = nDuration.Days + " " + sDuration;

            Elapsed = Loc.GetWpfString("RecordInfo.Elapsed") + " " + sDuration;
            #endregion

            #region Size
            FileSize = Loc.GetWpfString("RecordInfo.Size") + " " +
                                        Tools.MyStrings.Int64SizeToMBytesString(StatusData.m_FileSize) +
                                        " " + Loc.GetString("MBytes");
            #endregion

            #region FilePath
            // Paths under the application data folder are shortened. If that folder is C:\Data\
            // and the file is C:\Data\rec\a.ts, the result is "...\rec\a.ts". The strict length
            // test requires at least one character beyond the prefix. The shortened name is
            // written back into the status object.
            if (StatusData.m_FileName.Length > CMyOptions.GetApplicationDataPath().Length &&
                StatusData.m_FileName.Substring(0, CMyOptions.GetApplicationDataPath().Length) ==
                               CMyOptions.GetApplicationDataPath())
            {
                StatusData.m_FileName = "...\\" + StatusData.m_FileName.Substring(CMyOptions.GetApplicationDataPath().Length);
            }

            FileName = StatusData.m_FileName;
            #endregion

        }

        public string Elapsed { get { return _elapsed; } private set { SetProperty(ref _elapsed, value, "Elapsed"); } }

        public string FreeOnDisk { get { return _freeOnDisk; } private set { SetProperty(ref _freeOnDisk, value, "FreeOnDisk"); } }

        public string FileSize { get { return _fileSize; } private set { SetProperty(ref _fileSize, value, "FileSize"); } }

        public string FileName { get { return _fileName; } private set { SetProperty(ref _fileName, value, "FileName"); } }
    }
}
