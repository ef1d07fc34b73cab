// Stand-in for the host's feature base control in was.core, which can't be had: only the members that the feature calls,
// and the events that a host listens to.
using System;
using System.Windows.Controls;

namespace was.core.common.framework
{
    public class FeatureUserControl : UserControl
    {
        private EFeatureLoadStatus featureLoadStatus;

        public event EventHandler FeatureLoadStatusChanged;
        public event EventHandler<ReportStatusDetails> ReportStatus;
        public event EventHandler<ReportProgressDetails> ReportProgress;
        public event EventHandler ProgressComplete;

        public EFeatureLoadStatus FeatureLoadStatus
        {
            get { return featureLoadStatus; }
            protected set
            {
                featureLoadStatus = value;
                FeatureLoadStatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The feature's own controls, which the host shows in its control bar.
        /// </summary>
        public UserControl FeatureControlBarControlsUserControl { get; protected set; }

        protected void OnReportStatus(object sender, ReportStatusDetails details)
        {
            ReportStatus?.Invoke(sender, details);
        }

        protected void OnReportProgress(object sender, ReportProgressDetails details)
        {
            ReportProgress?.Invoke(sender, details);
        }

        protected void ReportProgressComplete()
        {
            ProgressComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stands for the licence server, which can't be had: it always refuses.
        /// </summary>
        protected bool FetchDNAStatusAsync()
        {
            return false;
        }

        /// <summary>
        /// No licence, so no copies remain.
        /// </summary>
        protected int RemainingCopyAllowance()
        {
            return 0;
        }
    }
}
