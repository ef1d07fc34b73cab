/*
 * Hosts the voice memo feature: a list of albums, a grid of the memos in the selected album, and a
 * search box that filters both. LoadFeatureData loads albums through RecordingReader and binds
 * them; changing the album selection rebinds the grid. A copy starts from the control bar or a
 * menu item and goes through CopyData, which picks the memos, checks FetchDNAStatusAsync, resolves
 * a destination folder and runs a CopyWorker. The copier field stays set while a copy runs, which
 * blocks a second copy. It is cleared only in CopierOnAllCopyingComplete.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using was.core;
using was.core.common.framework;
using was.feature.voicememos.Properties;
using was.mobiledevice.devicedata;
using was.optionsengine;

namespace was.feature.voicememos
{
    /// <summary>
    /// Interaction logic for VoiceMemosUserControl.xaml
    /// </summary>
    public partial class VoiceMemosUserControl : FeatureUserControl, IFeatureControlInterface
    {
        private VoiceMemosControlBar voiceMemosControlBar;
        /// <summary>
        /// Non-null only while a copy is running; CopyData and CloseDown both rely on this.
        /// </summary>
        private CopyWorker copier = null;
        
        public VoiceMemosUserControl()
        {
            ThemeManager.SetTheme(this, Theme.Office2019White);
            this.InitializeComponent();
            
            copyCompleteUserControl.SetParent(gridContent);
            demoUserControl.SetParent(gridContent);
            
            voiceMemosControlBar = new VoiceMemosControlBar();
            voiceMemosControlBar.CopyRequested += VoiceMemosControlBarOnCopyRequested;
            
            this.FeatureControlBarControlsUserControl = voiceMemosControlBar;

            // Registers for value changes of searchControl's SearchText dependency property, so
            // every edit reruns the filtering in SearchControlOnSearchTextChanged.
            DependencyPropertyDescriptor.FromProperty(DevExpress.Xpf.Editors.SearchControl.SearchTextProperty, typeof(DevExpress.Xpf.Editors.SearchControl)).AddValueChanged(searchControl, SearchControlOnSearchTextChanged);
        }

        public async void LoadFeatureData(DeviceData dataExtract)
        {
            // Loading is set before the await, so the status is already shown while the recordings
            // are read.
            FeatureLoadStatus = EFeatureLoadStatus.Loading;

            // Success with at least one album populates the list. A failed load or an empty album
            // list hides the control bar and reports DataNotFound.
            if (await RecordingReader.LoadRecordingsAsync(dataExtract) && RecordingReader.Albums.Count > 0)
            {
                if (RecordingReader.Albums == null || RecordingReader.Albums.Count == 0)
                {
                    voiceMemosControlBar.Hide();
                    FeatureLoadStatus = EFeatureLoadStatus.Error;
                }
                else
                {
                    PopulateList();
                    FeatureLoadStatus = EFeatureLoadStatus.Ready;
                }
            }
            else
            {
                voiceMemosControlBar.Hide();
                FeatureLoadStatus = EFeatureLoadStatus.DataNotFound;
            }
        }

        private void PopulateList()
        {
            this.listViewGroups.ItemsSource = RecordingReader.Albums;

            if (RecordingReader.Albums.Count > 0)
            {
                // Selecting index 0 raises ListViewOnSelectionChanged, which binds the first
                // album's memos to the grid.
                listViewGroups.SelectedIndex = 0;
            }
            
            voiceMemosControlBar.Show();
        }

        public void LoadFeatureData(string dataPath)
        {
            // Loading from a path is not handled, so this overload always reports DataNotFound.
            FeatureLoadStatus = EFeatureLoadStatus.DataNotFound;
        }

        public void RequestCancel()
        {
        }

        public void CloseDown()
        {
            // Stops a copy in progress when the feature closes; with no copy running this does
            // nothing.
            copier?.CancelOperation();
        }

        private void VoiceMemosControlBarOnCopyRequested(object sender, EventArgs e)
        {
            // The control bar copies with copyAll set, which favours the grid's rows over whole
            // albums (see GetSelectionCollection).
            CopyData(true);
        }

        private void MenuItemCopy_OnClick(object sender, RoutedEventArgs e)
        {
            CopyData();
        }

        private void MenuItemDataCopy_OnClick(object sender, RoutedEventArgs e)
        {
            CopyData(true);
        }

        private async void CopyData(bool copyAll = false)
        {
            // A second request while copier is set is dropped rather than queued.
            if (copier != null)
            {
                // we're already copying.
                return;
            }

            var selection = GetSelectionCollection(copyAll);
            if (selection == null || selection.Length == 0)
            {
                OnReportStatus(this, new ReportStatusDetails() {
                    StatusTitle = Strings.NoVoiceMemosToCopyTitle,
                    StatusDescription = Strings.NoVoiceMemosToCopyDescription,
                    Timeout = 5
                });

                return;
            }

            // When the check returns false, the demo dialog is shown and nothing is copied.
            if (FetchDNAStatusAsync() == false)
            {
                demoUserControl.ShowDialog();
                return;
            }

            var selectedPath = OptionsEngine.LastSavePath;

            // The folder dialog appears when the options ask for it or when no earlier path is
            // saved. It opens at the saved path if there is one. Cancelling returns before copier
            // is assigned, so later copies are not blocked.
            if (OptionsEngine.AskForCopyDestination || string.IsNullOrWhiteSpace(selectedPath))
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    dialog.Description = Strings.SelectDestinationFolder;
                    dialog.ShowNewFolderButton = true;
                    if (string.IsNullOrWhiteSpace(selectedPath) == false)
                    {
                        dialog.SelectedPath = selectedPath;    
                    }                    
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }

                    selectedPath = dialog.SelectedPath;
                    OptionsEngine.LastSavePath = dialog.SelectedPath;
                }
            }

            copier = new CopyWorker(selection);
            copier.CopyItemStart += CopierOnCopyItemStart;
            copier.AllCopyingComplete += CopierOnAllCopyingComplete;

            // Events are attached before the copy starts so the first item's progress is reported.
            // The second argument is the negation of copyAll.
            await copier.CopyAllAsync(selectedPath, !copyAll);
        }

        /// <summary>
        /// Builds the groups to copy. With copyAll, the grid's selected rows come first, then every
        /// row the grid currently shows when at most one album is selected. Either case is wrapped
        /// in one User group with id 0, named after the selected album or Strings.AllRecordings.
        /// After that come the selected albums, then the album whose id is AllRecordingsId, and
        /// finally an empty array. Example: copyAll false with two albums selected returns those
        /// two groups.
        /// </summary>
        private VoiceMemoGroup[] GetSelectionCollection(bool copyAll = false)
        {
            if (copyAll)
            {
                if (dataGridVoiceMemos.SelectedItems.Count > 0)
                {
                    return new[] { new VoiceMemoGroup(0, (listViewGroups.SelectedItem as VoiceMemoGroup)?.Name ?? Strings.AllRecordings, 
                        AlbumKind.User, dataGridVoiceMemos.SelectedItems.OfType<VoiceMemo>()) };
                }
                
                // Items reflects the active search filter, so only memos that match the search are
                // copied.
                if (dataGridVoiceMemos.Items.Count > 0 && listViewGroups.SelectedItems.Count <= 1)
                {
                    return new[] { new VoiceMemoGroup(0, (listViewGroups.SelectedItem as VoiceMemoGroup)?.Name ?? Strings.AllRecordings, 
                        AlbumKind.User, dataGridVoiceMemos.Items.OfType<VoiceMemo>()) };
                }
            }
                
            if (listViewGroups.SelectedItems.Count > 0)
            {
                return listViewGroups.SelectedItems.OfType<VoiceMemoGroup>().ToArray();
            }

            var allRecordings = RecordingReader.Albums.FirstOrDefault(o => o.Id == RecordingReader.AllRecordingsId);
            if (allRecordings != null)
            {
                return new[] { allRecordings };
            }

            return new VoiceMemoGroup[] {};

        }

        private void CopierOnCopyItemStart(object o, CopyEventArgs copyEventArgs)
        {
            // Reads the copier's counts at the moment each item starts, so the progress shows
            // CopiedCount out of TotalCount.
            OnReportProgress(this, new ReportProgressDetails()
            {
                Title = Strings.CopyingVoiceMemos,
                Description = copyEventArgs.Title,
                ItemCount = this.copier.CopiedCount,
                TotalItemCount = this.copier.TotalCount
            });
        }
        
        private void CopierOnAllCopyingComplete(object o, CopyEventArgs copyEventArgs)
        {
            // Only WCS_COPY_STOPED counts as cancelled; every other status is reported as
            // complete.
            switch (copyEventArgs.CopyStatus)
            {
                case ECopyStatus.WCS_COPY_STOPED:
                    OnReportStatus(this, new ReportStatusDetails() {
                        StatusTitle = Strings.CopyCancelledTitle,
                        StatusDescription = Strings.CopyCancelledDescription,
                        Timeout = 5
                    });
                    break;
                default:
                    OnReportStatus(this, new ReportStatusDetails() {
                        StatusTitle = Strings.CopyCompleteTitle,
                        StatusDescription = string.Format(Strings.CopyCompleteDescription, ApplicationInfo.Name),
                        Timeout = 5
                    });
                    var allowance = this.RemainingCopyAllowance();
                
                    if (OptionsEngine.ShowCopyCompletedWindow)
                    {
                        // Dispatcher.Invoke runs the dialog update on the control's UI thread. It
                        // reads copier.DestinationRoot before copier is cleared below.
                        this.Dispatcher.Invoke(delegate()
                        {
                            this.copyCompleteUserControl.DemonstrationCopiesRemaining = allowance;
                            this.copyCompleteUserControl.SaveFolder = this.copier.DestinationRoot;
                            this.copyCompleteUserControl.ShowDialog();
                        });
                    }
                    break;
            }
        
            // Detaching the handlers and clearing copier lets the next CopyData call start a new
            // copy.
            this.copier.CopyItemStart -= CopierOnCopyItemStart;
            this.copier.AllCopyingComplete -= CopierOnAllCopyingComplete;
            this.copier = null;

            ReportProgressComplete();
        }

        private void ListViewOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listViewGroups.HasItems == false)
            {
                return;
            }
            
            // With nothing selected, the first item in the list view is used, which is the first
            // one that passes any active filter.
            var item = listViewGroups.SelectedItem ?? listViewGroups.Items[0];
            
            if (item is VoiceMemoGroup group)
            {
                this.dataGridVoiceMemos.ItemsSource = group;
            }
        }

        private void SearchControlOnSearchTextChanged(object sender, EventArgs e)
        {
            var search = this.searchControl.SearchText;

            // Keeps memos whose name contains the search text, ignoring case via ToLowerInvariant.
            // Memos with a blank name are hidden.
            bool DataGridFilter(object item)
            {
                if (item is VoiceMemo memo)
                {
                    if (string.IsNullOrWhiteSpace(memo.Name))
                    {
                        return false;
                    }

                    return memo.Name.ToLowerInvariant().Contains(search.ToLowerInvariant());
                }

                return false;
            }
  
            bool ListViewFilter(object item)
            {
                if (item is VoiceMemoGroup group)
                {
                    if (string.IsNullOrWhiteSpace(group.Name))
                    {
                        return false;
                    }

                    // The album with AllRecordingsId stays visible for any search, as long as its
                    // name is not blank. Other albums must contain the text, e.g. searching "work"
                    // keeps "Work Notes".
                    if (group.Id != RecordingReader.AllRecordingsId)
                    {
                        return group.Name.ToLowerInvariant().Contains(search.ToLowerInvariant());
                    }

                    return true;
                }

                return false;
            }

            // Whitespace-only text clears both filters instead of matching everything.
            if (string.IsNullOrWhiteSpace(search) == false)
            {
                this.listViewGroups.Items.Filter = ListViewFilter;
                this.dataGridVoiceMemos.Items.Filter = DataGridFilter;
            }
            else
            {
                this.listViewGroups.Items.Filter = null;
                this.dataGridVoiceMemos.Items.Filter = null;
            }

            this.listViewGroups.Items.Refresh();
            this.dataGridVoiceMemos.Items.Refresh();

            if (this.listViewGroups.Items.Count > 0)
            {
                // Reselecting the first visible album rebinds the grid after the list changes. If
                // no album matches, the grid keeps its current source.
                this.listViewGroups.SelectedIndex = 0;
            }
        }
    }
}
