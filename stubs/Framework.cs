// Stand-in for the framework part of the host's was.core library, which can't be had: only the members that the feature calls.
using System;
using was.mobiledevice.devicedata;

namespace was.core.common.framework
{
    public enum ECopyStatus
    {
        WCS_COPY_COMPLETE,
        WCS_COPY_FAILED,
        WCS_COPY_STOPED
    }

    public enum EFeatureLoadStatus
    {
        Loading,
        Ready,
        DataNotFound,
        Error
    }

    public class CopyEventArgs : EventArgs
    {
        public ECollectionOperationType OperationType { get; set; }

        public string Title { get; set; }

        public bool ShouldCancel { get; set; }

        public ECopyStatus CopyStatus { get; set; }

        public string DestinationPath { get; set; }
    }

    public class ReportStatusDetails
    {
        public string StatusTitle { get; set; }

        public string StatusDescription { get; set; }

        /// <summary>
        /// Seconds the status stays shown.
        /// </summary>
        public int Timeout { get; set; }
    }

    public class ReportProgressDetails
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public int ItemCount { get; set; }

        public int TotalItemCount { get; set; }
    }

    /// <summary>
    /// What the host calls on a feature.
    /// </summary>
    public interface IFeatureControlInterface
    {
        void LoadFeatureData(DeviceData dataExtract);

        void LoadFeatureData(string dataPath);

        void RequestCancel();

        void CloseDown();
    }
}
