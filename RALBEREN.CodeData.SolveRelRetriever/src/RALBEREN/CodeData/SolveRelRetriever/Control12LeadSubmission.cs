/*
 * A WinForms user control that gathers 12-lead files from a monitor, shows them in a grid bound to
 * a BindingList, and submits the selected ones to a distribution list on a server through
 * TwelveLeadSubmissionClient. Files arrive in one of three ways: a TwelveLeadDownloader reading
 * from a Bluetooth port, the same downloader reading from a folder path, or a web-service catalog
 * for DefibType.XSeries. Load wires the downloader and Bluetooth listeners to SetProgress,
 * SetStatusMessage and OnNewFile, and restores settings from AppSettings. The shared flag
 * m_bCancelSubmission is set by the cancel button, completion listeners and failures, and is
 * polled by the catalog wait loop and the submission loop; EndSubmission clears it and re-enables
 * the buttons. Long loops run on the UI thread and call Application.DoEvents so that clicks and
 * posted updates still get processed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BluetoothSDK;
using log4net;
using RALBEREN.CodeData.License;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.Transfer;
using RALBEREN.CodeData.TwelveLeadClient;
using RALBEREN.CodeData.TwelveLeadClient.BusinessEntities;

namespace RALBEREN.CodeData.SolveRelRetriever
{
    public sealed partial class Control12LeadSubmission : UserControl
    {
        #region Private Members

        /// <summary>
        /// The logger is static, and Load also passes it to the Bluetooth session and the
        /// downloader.
        /// </summary>
        private static readonly ILog m_log = LogManager.GetLogger(typeof(Control12LeadSubmission));

        /// <summary>
        /// Cancellation flag shared by the cancel button, the completion listeners and every catch
        /// block. It is read by the catalog wait loop and the submission loop, and cleared by
        /// EndSubmission.
        /// </summary>
        private bool            m_bCancelSubmission;
        /// <summary>
        /// A new web-service client is created on each catalog collection. It is null when the
        /// device dialog was cancelled or creation failed.
        /// </summary>
        private Transfer.IWebServiceClient m_oWebServerClient;
        /// <summary>
        /// Created lazily by UpdateSubmissionClient and reused afterwards; its credentials and
        /// server are refreshed on every call.
        /// </summary>
        private TwelveLeadSubmissionClient m_oTwelveLeadSubmissionClient;
        private BluetoothTransferSession m_bluetoothTransferSession;
        /// <summary>
        /// Static, so every instance of the control shares one downloader, and each instance's Load
        /// replaces it.
        /// </summary>
        private static TwelveLeadDownloader m_twelveLeadDownloader;
        /// <summary>
        /// Becomes the grid's DataSource in Load, so every file added here appears as a row.
        /// </summary>
        private BindingList<TwelveLeadFile> m_twelveLeadBindingList;
        /// <summary>
        /// Computed by RefreshStatus; it decides whether the Select All button selects or clears.
        /// </summary>
        private bool m_bIsAllSelected;
        /// <summary>
        /// When true, the connect button stops the downloader instead of starting it.
        /// </summary>
        private bool m_bIsDownloaderRunning;
        /// <summary>
        /// Caches a successful server check of the destination. It is reset only in Load, and is
        /// set by VerifyDistributionList or by a choice made in DistributionListForm.
        /// </summary>
        private bool m_bIsDistributionListVerified;
        /// <summary>
        /// Created in Load; every other method assumes Load has already run.
        /// </summary>
        private AppSettings m_userPreference;
        /// <summary>
        /// Null until a patient is picked or restored; while null, UpdateSubmissionClient leaves
        /// the client's patient fields untouched.
        /// </summary>
        private PatientInfo m_patientInfo;

        #endregion Private Members
        #region Construction

        public Control12LeadSubmission()
        {
            InitializeComponent();
        }

        #endregion Construction
        #region Private Methods

        /// <summary>
        /// Maps each selected grid row to its bound TwelveLeadFile, in SelectedRows order. A row
        /// bound to any other type yields a null entry.
        /// </summary>
        private List<TwelveLeadFile> GetSelectedTwelveLeades()
        {
            return m_twelveLeadGridView.SelectedRows.Cast<DataGridViewRow>().Select
                (r => r.DataBoundItem as TwelveLeadFile).ToList();
        }

        /// <summary>
        /// Clamps the value into 0 to 100 before applying it, because ProgressBar.Value throws
        /// outside its range. For example, 130 becomes 100 and -5 becomes 0.
        /// </summary>
        private void SetProgress(int value)
        {
            var state = new ProgressState();
            state.owner = this;
            state.progressValue = value;
            if (state.progressValue < 0)
            {
                state.progressValue = 0;
            }
            if (state.progressValue > 100)
            {
                state.progressValue = 100;
            }

            // Off the UI thread, the clamped value is posted to ProgressState.ApplyProgress; on
            // the UI thread it is set directly.
            if (m_progressBar.InvokeRequired)
            {
                m_progressBar.BeginInvoke(new MethodInvoker(state.ApplyProgress));
            }
            else
            {
                m_progressBar.Value = state.progressValue;
            }
            // Pumps pending messages so the bar repaints while the caller loops on the UI thread.
            Application.DoEvents();
        }

        /// <summary>
        /// Always posts through BeginInvoke, even on the UI thread, so the text appears only once
        /// messages are pumped. BeginInvoke throws when the control has no window handle, and that
        /// failure is only logged.
        /// </summary>
        private void SetStatusMessage(string message)
        {
            var state = new ErrorMessageState();
            state.owner = this;
            state.message = message;
            try
            {
                BeginInvoke(new MethodInvoker(state.ShowMessage));
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                m_log.Error(StringLookup.Get(-2115045290), ex);
            }
        }

        /// <summary>
        /// Handler for the downloader's file listener. It wraps the path in a TwelveLeadFile with
        /// status New, the device type parsed from the file name, and the current time.
        /// </summary>
        private void OnNewFile(string filePath)
        {
            var state = new NewFileState();
            state.owner = this;
            // Guards against a call that arrives before Load has built the list.
            if (m_twelveLeadBindingList == null)
            {
                m_twelveLeadBindingList = new BindingList<TwelveLeadFile>();
            }

            state.newFile = new TwelveLeadFile
            {
                Status = FileStatus.New,
                Device = ParserExtensions.FileNameToDeviceType(filePath),
                ReceivedTime = DateTime.Now,
                FilePath = filePath
            };

            // With auto relay on, an empty destination shows a message instead of submitting. The
            // first verification may call the server. Submission is handed to a thread-pool task,
            // and the file is added to the list in every case.
            if (m_userPreference.AutoRelay)
            {
                if (string.IsNullOrWhiteSpace(m_destinationTextBox.Text))
                {
                    MessageBox.Show(Resources.MessageBoxNoDestination);
                }
                else if (VerifyDistributionList())
                {
                    Task.Factory.StartNew(state.SubmitNewFile);
                }
            }

            m_twelveLeadBindingList.Add(state.newFile);
            // EndSubmission clears the cancel flag, re-enables the buttons and resets the status
            // to Ready with progress 0.
            EndSubmission();
            RefreshStatus();
            Application.DoEvents();
        }

        private void OnDownloadCompleted()
        {
            ResetStatus();
        }

        /// <summary>
        /// Resolves the device address either from the static IP setting or from
        /// DeviceSelectionDialog, then builds an XSeries web-service client whose BaseURL is a
        /// looked-up prefix plus that address. A dialog cancel or an empty selection sets the
        /// cancel flag and returns null. Any exception is posted to
        /// ConnectErrorState.ShowConnectError and also returns null, so callers must treat null as
        /// stop.
        /// </summary>
        private Transfer.IWebServiceClient CreateXSeriesClient()
        {
            try
            {
                DiscoveryAddressIPEndpoint address;
                if (m_userPreference.UseXSeriesStaticIP)
                {
                    var staticAddress = new DiscoveryAddressIPEndpoint();
                    // The static address is stored with a looked-up suffix appended to the
                    // configured IP.
                    staticAddress.AddressAsString = m_userPreference.XSeriesStaticIP + StringLookup.Get(-2115045250);
                    staticAddress.Name = Resources.XSeriesStaticIP;
                    address = staticAddress;
                }
                else
                {
                    var deviceSelectionDialog = new DeviceSelectionDialog();
                    if (deviceSelectionDialog.ShowDialog() != DialogResult.OK || deviceSelectionDialog.SelectedAddress == null)
                    {
                        m_bCancelSubmission = true;
                        return null;
                    }
                    address = deviceSelectionDialog.SelectedAddress;
                }

                SetStatusMessage(string.Format(Resources.ConnectingXSeriesXatY, address.Name, address.AddressAsString));
                Transfer.IWebServiceClient client = WebServiceClient.Create(WebServiceType.XSeries);
                client.BaseURL = StringLookup.Get(-2115045275) + address.AddressAsString;
                return client;
            }
            catch (Exception ex)
            {
                var state = new ConnectErrorState();
                state.owner = this;
                state.connectError = ex;
                BeginInvoke(new MethodInvoker(state.ShowConnectError));
                return null;
            }
        }

        /// <summary>
        /// Returns the CaseID of the twelve-lead catalog item with the latest RTCTime, or null when
        /// there is none. Items of other types are ignored. Ties keep the earlier item; for times
        /// 10:00, 10:05 and 10:05, the case of the second item wins.
        /// </summary>
        private Guid? GetLatestCaseId(IEnumerable<WebServiceCatalogItem> catalogItems)
        {
            DateTime? latestTime = null;
            Guid? caseId = null;
            foreach (var item in catalogItems.OfType<WebServiceCatalogTwelveLeadItem>())
            {
                // The first item is always taken; after that, an item is taken only if its time is
                // strictly later.
                if (latestTime.HasValue && !(item.RTCTime > latestTime))
                {
                    continue;
                }
                latestTime = item.RTCTime;
                caseId = item.CaseID;
            }
            return caseId;
        }

        /// <summary>
        /// Creates the client, downloads the catalog on a task while the UI thread polls, lets the
        /// user choose files, and downloads each chosen file into the grid with combined progress.
        /// With auto relay on, the downloaded files are then submitted. The finally block always
        /// restores the cursor and the buttons.
        /// </summary>
        private void CollectTwelveLeadCatalogFromXseries()
        {
            try
            {
                var downloadState = new CatalogDownloadState();
                downloadState.owner = this;
                m_oWebServerClient = CreateXSeriesClient();
                // Reset after client creation, so a dialog cancel inside CreateXSeriesClient is
                // cleared here; the null check below still stops the run.
                m_bCancelSubmission = false;
                m_btnSubmitCancel.Enabled = true;
                if (m_oWebServerClient == null)
                    return;

                Cursor = Cursors.WaitCursor;
                downloadState.downloadDone = false;
                downloadState.downloadedFiles = null;
                // The task fills downloadedFiles and sets downloadDone. The loop below polls every
                // 50 ms and pumps messages so a cancel click is seen.
                Task.Factory.StartNew(downloadState.DownloadCatalog);
                while (!downloadState.downloadDone && !m_bCancelSubmission)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                // On cancel, the method returns without waiting for the task.
                if (m_bCancelSubmission)
                    return;

                // A null or empty catalog result is reported both in the status line and in a
                // message box.
                if (downloadState.downloadedFiles == null || !CollectionExtensions.HasItems(downloadState.downloadedFiles))
                {
                    string message = Resources.NoNew12Leads;
                    SetStatusMessage(message);
                    MessageBox.Show(message, Application.ProductName);
                    return;
                }

                var selectionDialog = new TwelveLeadSelectionDialog
                {
                    TwelveLeads = new BindingList<TwelveLeadFile>(downloadState.downloadedFiles)
                };
                if (selectionDialog.ShowDialog() != DialogResult.OK)
                    return;

                if (m_twelveLeadBindingList == null)
                {
                    m_twelveLeadBindingList = new BindingList<TwelveLeadFile>();
                }

                int totalCount = selectionDialog.SelectedTwelveLeads.Count;
                int processedCount = 0;
                // Combines finished files and the current file's percent. For example, with 4
                // files, 1 done and 50 percent of the second: (100 + 50) / 4 = 37. An empty
                // selection never calls this handler, so the division by zero is never reached.
                ProgressHandler onProgress = progress =>
                {
                    int percent = (processedCount * 100 + progress) / totalCount;
                    SetProgress(percent);
                    SetStatusMessage(string.Format(Resources.DownloadTwelveLeadsProgress, percent));
                };
                m_oWebServerClient.Progress += onProgress;

                var downloadedFiles = new List<TwelveLeadFile>();
                foreach (var twelveLeadFile in selectionDialog.SelectedTwelveLeads)
                {
                    string filePath = TwelveLeadFileManager.CreateFilePath(DefibType.XSeries);
                    // A file without an ID is requested with Guid.Empty.
                    m_oWebServerClient.Read(filePath, twelveLeadFile.ID ?? Guid.Empty, true);
                    twelveLeadFile.FilePath = filePath;
                    m_twelveLeadBindingList.Add(twelveLeadFile);
                    downloadedFiles.Add(twelveLeadFile);

                    // Selects the new row so the downloaded files end up highlighted and ready for
                    // Submit.
                    var row = m_twelveLeadGridView.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem == twelveLeadFile);
                    if (row != null)
                    {
                        row.Selected = true;
                    }
                    processedCount++;
                }

                m_oWebServerClient.Progress -= onProgress;
                ResetStatus();
                // Auto relay submits exactly the files downloaded in this run, not the whole grid.
                if (m_userPreference.AutoRelay)
                {
                    Submit12Leads(downloadedFiles);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName);
                SetStatusMessage(ex.Message);
                m_log.Error(ex.ToString());
                m_bCancelSubmission = true;
            }
            finally
            {
                Cursor = Cursors.Default;
                RefreshStatus();
                EndSubmission();
            }
        }

        /// <summary>
        /// Works as a toggle: if the downloader is running, it is stopped and nothing else happens.
        /// Otherwise the Bluetooth session connects, and only a Connect result equal to
        /// default(BTRESULT) starts the downloader on the session's port; any other result leaves
        /// it stopped with no message.
        /// </summary>
        private void CollectTwelveLeadReportFromPatientMonitorBluetooth()
        {
            try
            {
                if (m_bIsDownloaderRunning)
                {
                    m_twelveLeadDownloader.Stop();
                    m_bIsDownloaderRunning = false;
                    return;
                }

                Cursor = Cursors.WaitCursor;
                if (m_bluetoothTransferSession.Connect() == default(BTRESULT))
                {
                    m_twelveLeadDownloader.Start(m_bluetoothTransferSession.GetPort(), m_userPreference.PatientMonitorBluetoothSetting, TwelveLeadFileManager.FolderPath);
                    m_bIsDownloaderRunning = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName);
                SetStatusMessage(ex.Message);
                m_log.Error(ex.ToString());
                m_bCancelSubmission = true;
            }
            finally
            {
                RefreshStatus();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same toggle as the Bluetooth path. Starting passes the configured monitor path and file
        /// setting, with TwelveLeadFileManager.FolderPath as the third argument.
        /// </summary>
        private void CollectTwelveLeadReportFromPatientMonitorFilePath()
        {
            try
            {
                if (m_bIsDownloaderRunning)
                {
                    m_twelveLeadDownloader.Stop();
                    m_bIsDownloaderRunning = false;
                    return;
                }

                Cursor = Cursors.WaitCursor;
                m_twelveLeadDownloader.Start(m_userPreference.PatientMonitorFilePath, m_userPreference.PatientMonitorFileSetting, TwelveLeadFileManager.FolderPath);
                m_bIsDownloaderRunning = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName);
                SetStatusMessage(ex.Message);
                m_log.Error(ex.ToString());
                m_bCancelSubmission = true;
            }
            finally
            {
                RefreshStatus();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Refreshes credentials, the server string (a looked-up format applied to address and
        /// port) and the destination from the current settings and text box. Callers invoke this
        /// before every server call, so settings changes take effect without recreating the client.
        /// </summary>
        private void UpdateSubmissionClient()
        {
            m_oTwelveLeadSubmissionClient = m_oTwelveLeadSubmissionClient ?? new TwelveLeadSubmissionClient();
            m_oTwelveLeadSubmissionClient.UserName = m_userPreference.UserName;
            m_oTwelveLeadSubmissionClient.Password = m_userPreference.Password;
            m_oTwelveLeadSubmissionClient.Server = string.Format(StringLookup.Get(-2115045356), m_userPreference.ServerAddress, m_userPreference.ServerPort);
            m_oTwelveLeadSubmissionClient.DistributionList = m_destinationTextBox.Text;
            if (m_patientInfo == null)
                return;

            m_oTwelveLeadSubmissionClient.PatientFirstName = m_patientInfo.FirstName;
            m_oTwelveLeadSubmissionClient.PatientLastName = m_patientInfo.LastName;
            m_oTwelveLeadSubmissionClient.PatientMiddleName = m_patientInfo.MiddleName;
            m_oTwelveLeadSubmissionClient.PatientID = m_patientInfo.PatientId;
        }

        /// <summary>
        /// Chooses the Eseries file type for PCRSeries5 and ESeries devices and the Xseries type
        /// otherwise, waits until the file can be opened, then packs the whole file as Base64.
        /// </summary>
        private TwelveLeadInfo CreateTwelveLeadInfo(TwelveLeadFile twelveLeadFile)
        {
            Guid fileType = FileType.Xseries;
            if (twelveLeadFile.Device == DefibType.PCRSeries5 || twelveLeadFile.Device == DefibType.ESeries)
            {
                fileType = FileType.Eseries;
            }

            bool isFileReady = false;
            // Retries every second while the file cannot be shared for reading, because a
            // downloader may still be writing it when the new-file event arrives. A missing file
            // or any other failure goes to the caller.
            while (!isFileReady)
            {
                try
                {
                    using (new FileStream(twelveLeadFile.FilePath, FileMode.Open, FileAccess.Read))
                    {
                        isFileReady = true;
                    }
                }
                catch (IOException ex) when (!(ex is FileNotFoundException) && !(ex is DirectoryNotFoundException))
                {
                    isFileReady = false;
                    Thread.Sleep(1000);
                }
            }

            // Reads the whole file into memory; Base64 grows it by a third, so 3000 bytes become
            // 4000 characters.
            string twelveLeadAsString = Convert.ToBase64String(File.ReadAllBytes(twelveLeadFile.FilePath));
            return new TwelveLeadInfo
            {
                TwelveLeadKey = twelveLeadFile.ID,
                FileType = fileType,
                TwelveLeadAsString = twelveLeadAsString,
                SourceType = SourceType.InternalTool,
                FileName = Path.GetFileName(twelveLeadFile.FilePath)
            };
        }

        /// <summary>
        /// Appends only paths not already recorded, compared as exact strings, then writes the list
        /// back through the settings setter.
        /// </summary>
        private void AddSubmittedFiles(IEnumerable<string> filePaths)
        {
            var submittedFiles = m_userPreference.SubmittedFiles;
            submittedFiles.AddRange(filePaths.Where(path => submittedFiles.All(existing => existing != path)));
            m_userPreference.SubmittedFiles = submittedFiles;
        }

        /// <summary>
        /// Deletes each recorded path that still exists, clears the record and runs the manager's
        /// cleanup. Load calls this before ReadAll, so files already submitted are gone before the
        /// grid is rebuilt.
        /// </summary>
        private void DeleteSubmittedFiles()
        {
            foreach (var filePath in m_userPreference.SubmittedFiles.Where(File.Exists))
            {
                File.Delete(filePath);
            }
            m_userPreference.SubmittedFiles = null;
            TwelveLeadFileManager.CleanUp();
        }

        /// <summary>
        /// Covers six controls only; the cancel button, the device combo and the patient buttons
        /// are left as they are.
        /// </summary>
        private void SetAllUIStatus(bool enabled)
        {
            m_btnDistributionList.Enabled = enabled;
            m_btnClear.Enabled = enabled;
            m_btnSelectAll.Enabled = enabled;
            m_btnSubmit.Enabled = enabled;
            m_chkRelayOnOff.Enabled = enabled;
            m_btnSubmitBluetooth.Enabled = enabled;
        }

        /// <summary>
        /// Also copies the patient into the settings so LoadPatientInfo can restore it later. A
        /// null argument throws on the first property read.
        /// </summary>
        private void SetPatientInfo(PatientInfo patientInfo)
        {
            m_patientInfo = patientInfo;
            m_userPreference.PatientFirstName = m_patientInfo.FirstName;
            m_userPreference.PatientLastName = m_patientInfo.LastName;
            m_userPreference.PatientMiddleName = m_patientInfo.MiddleName;
            m_userPreference.PatientId = m_patientInfo.PatientId;
            m_lblPatientName.Text = m_patientInfo.FullName;
            m_lblPatientId.Text = m_patientInfo.PatientId;
        }

        /// <summary>
        /// Ends any submission or collection: it clears the cancel flag, disables Cancel, enables
        /// the other buttons and resets the status.
        /// </summary>
        private void EndSubmission()
        {
            m_bCancelSubmission = false;
            m_btnSubmitCancel.Enabled = false;
            SetAllUIStatus(true);
            ResetStatus();
        }

        private void ResetStatus()
        {
            SetStatusMessage(Resources.Ready);
            SetProgress(0);
        }

        /// <summary>
        /// An empty destination returns false with no message. A cached success returns true
        /// without calling the server. Otherwise the server's lists are fetched and an exact match
        /// is required. On an exception the cached flag is left unchanged and false is returned.
        /// </summary>
        private bool VerifyDistributionList()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(m_destinationTextBox.Text))
                    return false;

                if (m_bIsDistributionListVerified)
                    return true;

                SetStatusMessage(Resources.ValidatingDistributionList);
                UpdateSubmissionClient();
                m_bIsDistributionListVerified = m_oTwelveLeadSubmissionClient.GetDistributionLists().Any(list => list == m_destinationTextBox.Text);
                if (!m_bIsDistributionListVerified)
                {
                    MessageBox.Show(Resources.InvalidDistributionList);
                }
                SetStatusMessage(Resources.Ready);
                return m_bIsDistributionListVerified;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName);
                SetStatusMessage(ex.Message);
                m_log.Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Submits the given files one by one and marks each as Submitted or Failed. Successful
        /// paths are recorded for deletion at the next Load. An empty destination returns before
        /// the UI is touched; every later exit, including failed verification, passes through
        /// EndSubmission.
        /// </summary>
        private void Submit12Leads(List<TwelveLeadFile> twelveLeadFiles)
        {
            UpdateSubmissionClient();
            if (string.IsNullOrWhiteSpace(m_destinationTextBox.Text))
            {
                MessageBox.Show(Resources.MessageBoxSetDestination);
                return;
            }

            try
            {
                int failedCount = 0;
                int submittedCount = 0;
                int totalCount = twelveLeadFiles.Count;
                var submittedFiles = new List<string>();
                m_bCancelSubmission = false;
                m_btnSubmitCancel.Enabled = true;
                SetAllUIStatus(false);
                if (!VerifyDistributionList())
                    return;

                foreach (var twelveLeadFile in twelveLeadFiles)
                {
                    // Cancel is checked before each file, so the file in progress always finishes
                    // first.
                    if (m_bCancelSubmission)
                    {
                        m_bCancelSubmission = false;
                        break;
                    }

                    // This may block until the file is unlocked; an exception here aborts the
                    // remaining files through the catch.
                    var twelveLeadInfo = CreateTwelveLeadInfo(twelveLeadFile);
                    // Progress is taken before the counter increments, so 4 files show 0, 25, 50
                    // and 75; EndSubmission then resets it to 0.
                    SetProgress(submittedCount * 100 / twelveLeadFiles.Count);
                    SetStatusMessage(string.Format(Resources.Submitting12LeadXofY, ++submittedCount, totalCount));
                    if (m_oTwelveLeadSubmissionClient.SubmitTwelveLead(twelveLeadInfo))
                    {
                        twelveLeadFile.Status = FileStatus.Submitted;
                        submittedFiles.Add(twelveLeadFile.FilePath);
                    }
                    else
                    {
                        failedCount++;
                        twelveLeadFile.Status = FileStatus.Failed;
                    }
                    // Repaints the grid so the changed status shows at once.
                    m_twelveLeadGridView.Refresh();
                }

                // Records only successful paths, also when the loop ended by cancel.
                AddSubmittedFiles(submittedFiles);
                if (failedCount > 0)
                {
                    MessageBox.Show(string.Format(Resources.XItemsFailed, failedCount));
                }
            }
            catch (Exception ex)
            {
                SetStatusMessage(ex.Message);
                MessageBox.Show(ex.Message, Application.ProductName);
                m_log.Error(ex.ToString());
                m_bCancelSubmission = true;
            }
            finally
            {
                EndSubmission();
            }
        }

        /// <summary>
        /// Used by Load to preselect the combo item that matches the stored monitor type.
        /// </summary>
        private bool HasDefibType(DefibTypeItem defibTypeItem)
        {
            return defibTypeItem.GetDefibType() == m_userPreference.PatientMonitorType;
        }

        /// <summary>
        /// Shows catalog retrieval progress as a percentage in both the bar and the status text.
        /// </summary>
        private void OnCatalogProgress(int progress)
        {
            SetProgress(progress);
            SetStatusMessage(string.Format(Resources.Retrieving12LeadCatalog, progress));
        }

        #endregion Private Methods
        #region Private EventHandlers

        /// <summary>
        /// Builds the settings, transfer objects and listeners, fills the device combo, purges
        /// submitted files, then binds the grid. The settings must exist before the combo's
        /// DataSource is set, because that raises SelectedIndexChanged and so RefreshStatus.
        /// </summary>
        private void TwelveLeadSubmission_Load(object sender, EventArgs e)
        {
            new License.License().Key = StringLookup.Get(-2115045214);
            m_userPreference = new AppSettings();

            m_bluetoothTransferSession = new BluetoothTransferSession(m_log);
            m_bluetoothTransferSession.AddProgressListener(new ProgressHandler(SetProgress));
            m_bluetoothTransferSession.AddMessageListener(new MessageHandler(SetStatusMessage));
            // Completion from either source sets the cancel flag, which stops any wait loop or
            // submission loop that is running.
            m_bluetoothTransferSession.AddCompletedListener(new CompletedHandler(state => m_bCancelSubmission = true));

            m_twelveLeadDownloader = new TwelveLeadDownloader(m_log);
            m_twelveLeadDownloader.AddProgressListener(new ProgressHandler(SetProgress));
            m_twelveLeadDownloader.AddMessageListener(new MessageHandler(SetStatusMessage));
            m_twelveLeadDownloader.AddCompletedListener(new CompletedHandler(state => m_bCancelSubmission = true));
            m_twelveLeadDownloader.AddFileListener(new FileHandler(OnNewFile));
            m_twelveLeadDownloader.AddCompletionListener(new CompletionHandler(OnDownloadCompleted));

            m_chkRelayOnOff.Checked = m_userPreference.AutoRelay;
            m_bIsDistributionListVerified = false;

            if (m_userPreference.IsEndPointSet)
            {
                m_destinationTextBox.Text = m_userPreference.EndPointAddressIP;
            }

            var defibs = new List<DefibTypeItem>();
            var eSeriesItem = new DefibTypeItem();
            eSeriesItem.SetName(Resources.DefibTypeShortESeriesOrMSeries);
            eSeriesItem.SetDefibType(DefibType.PCRSeries5);
            defibs.Add(eSeriesItem);
            var xSeriesItem = new DefibTypeItem();
            xSeriesItem.SetName(Resources.DefibTypeShortXSeries);
            xSeriesItem.SetDefibType(DefibType.XSeries);
            defibs.Add(xSeriesItem);
            m_cmbDefibList.DataSource = defibs;
            // First throws if the stored monitor type is neither PCRSeries5 nor XSeries.
            m_cmbDefibList.SelectedItem = defibs.First(d => HasDefibType(d));

            DeleteSubmittedFiles();
            m_twelveLeadBindingList = new BindingList<TwelveLeadFile>(TwelveLeadFileManager.ReadAll());
            // With column generation off, only the designer's columns are shown, bound through
            // their DataPropertyName.
            m_twelveLeadGridView.AutoGenerateColumns = false;
            m_twelveLeadGridView.DataSource = m_twelveLeadBindingList;
            m_twelveLeadGridView.ClearSelection();
            RefreshStatus();
            // Subscribed after binding and ClearSelection, so setup does not trigger extra
            // refreshes.
            m_twelveLeadGridView.SelectionChanged += TwelveLeadSubmission_SelectionChanged;
        }

        /// <summary>
        /// Persists the checkbox state into AutoRelay, which OnNewFile and the catalog path read.
        /// </summary>
        private void m_chkRelayOnOff_CheckedChanged(object sender, EventArgs e)
        {
            m_userPreference.AutoRelay = m_chkRelayOnOff.Checked;
            RefreshStatus();
        }

        /// <summary>
        /// Uses the combo's device type, or the stored type if the selection is not a
        /// DefibTypeItem. PCRSeries5 branches on the configured source, XSeries collects the
        /// catalog, and any other type does nothing.
        /// </summary>
        private void m_btnConnectDefib_Click(object sender, EventArgs e)
        {
            m_bCancelSubmission = false;

            DefibType dt;
            if (m_cmbDefibList.SelectedItem is DefibTypeItem)
            {
                dt = (m_cmbDefibList.SelectedItem as DefibTypeItem).GetDefibType();
            }
            else
            {
                dt = m_userPreference.PatientMonitorType;
            }

            switch (dt)
            {
                case DefibType.PCRSeries5:
                    {
                        switch (m_userPreference.PatientMonitorSourceType)
                        {
                            case ConnectAction.Bluetooth:
                                {
                                    CollectTwelveLeadReportFromPatientMonitorBluetooth();
                                    break;
                                }
                            case ConnectAction.FilePath:
                                {
                                    CollectTwelveLeadReportFromPatientMonitorFilePath();
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                case DefibType.XSeries:
                    {
                        CollectTwelveLeadCatalogFromXseries();
                        break;
                    }
            }
        }

        /// <summary>
        /// Deletes the selected files through the manager, then removes them from the bound list so
        /// their rows disappear.
        /// </summary>
        private void m_btnClear_Click(object sender, EventArgs e)
        {
            var selection = GetSelectedTwelveLeades();

            TwelveLeadFileManager.Delete(selection);
            foreach(var item in selection)
            {
                m_twelveLeadBindingList.Remove(item);
            }
        }

        private void m_btnSubmit_Click(object sender, EventArgs e)
        {
            Submit12Leads(GetSelectedTwelveLeades());
        }

        /// <summary>
        /// Toggles on the state computed by the last RefreshStatus, then recomputes it.
        /// </summary>
        private void m_btnSelectAll_Click(object sender, EventArgs e)
        {
            if (m_bIsAllSelected)
            {
                m_twelveLeadGridView.ClearSelection();
            }
            else
            {
                m_twelveLeadGridView.SelectAll();
            }

            RefreshStatus();
        }

        /// <summary>
        /// The client is refreshed first so the form queries with current credentials. The chosen
        /// list is stored as the endpoint and counts as verified without a further server check.
        /// </summary>
        private void DistributionList_Click(object sender, EventArgs e)
        {
            UpdateSubmissionClient();

            var distributionListForm = new DistributionListForm(m_oTwelveLeadSubmissionClient);
            if (distributionListForm.ShowDialog() != DialogResult.OK)
                return;

            m_destinationTextBox.Text = distributionListForm.GetSelectedDistributionList();

            m_userPreference.EndPointAddressIP = distributionListForm.GetSelectedDistributionList();
            m_bIsDistributionListVerified = true;

            RefreshStatus();
        }

        private void PatientInfo_Click(object sender, EventArgs e)
        {
            var patientInfoForm = new FileSelectionDialog();
            if (patientInfoForm.ShowDialog() != DialogResult.OK)
                return;

            SetPatientInfo(patientInfoForm.PatientInfo);
        }

        /// <summary>
        /// Restores the patient saved by the last SetPatientInfo.
        /// </summary>
        private void LoadPatientInfo_Click(object sender, EventArgs e)
        {
            var patientInfo = new PatientInfo();
            patientInfo.FirstName = m_userPreference.PatientFirstName;
            patientInfo.LastName = m_userPreference.PatientLastName;
            patientInfo.MiddleName = m_userPreference.PatientMiddleName;
            patientInfo.PatientId = m_userPreference.PatientId;

            SetPatientInfo(patientInfo);
        }

        /// <summary>
        /// Only raises the flag; loops notice it at their next check.
        /// </summary>
        private void SubmitCancel_Click(object sender, EventArgs e)
        {
            m_bCancelSubmission = true;
            m_btnSubmitCancel.Enabled = false;
        }

        private void RefreshStatus(object sender, EventArgs e)
        {
            RefreshStatus();
        }

        private void TwelveLeadSubmission_SelectionChanged(object sender, EventArgs e)
        {
            RefreshStatus();
        }

        /// <summary>
        /// Submit and Clear need at least one selected row, and Select All needs at least one row.
        /// All-selected means every row is selected; for example, 3 of 3 gives Deselect All. With
        /// no rows the flag stays false. The main button reads as the catalog action for XSeries,
        /// otherwise as connect or disconnect depending on the downloader.
        /// </summary>
        private void RefreshStatus()
        {
            m_btnSubmit.Enabled = m_twelveLeadGridView.SelectedRows.Count > 0;
            m_btnClear.Enabled = m_twelveLeadGridView.SelectedRows.Count > 0;
            m_btnSelectAll.Enabled = m_twelveLeadGridView.Rows.Count > 0;
            m_bIsAllSelected = false;
            if (m_btnSelectAll.Enabled)
            {
                m_bIsAllSelected = (m_twelveLeadGridView.SelectedRows.Count == m_twelveLeadGridView.RowCount);
            }
            m_btnSelectAll.Text = m_bIsAllSelected ? Resources.DeselectAll : Resources.SelectAll;

            var defibInfo = m_cmbDefibList.SelectedItem as DefibTypeItem;
            if (defibInfo != null && defibInfo.GetDefibType() == DefibType.XSeries)
            {
                m_btnSubmitBluetooth.Text = Resources.Get12LeadCatalog;
            }
            else
            {
                m_btnSubmitBluetooth.Text = m_bIsDownloaderRunning ? Resources.DisconnectDefib : Resources.ConnectDefib;
            }

            if (m_userPreference.AutoRelay)
            {
                m_chkRelayOnOff.Text = Resources.AutoRelayOn;
                m_chkRelayOnOff.BackColor = SystemColors.ButtonHighlight;
            }
            else
            {
                m_chkRelayOnOff.Text = Resources.AutoRelayOff;
                m_chkRelayOnOff.BackColor = SystemColors.Control;
            }
        }

        #endregion Private EventHandlers
        #region Nested Types

        private sealed partial class ProgressState
        {
            /// <summary>
            /// Holds the value SetProgress has already clamped; ApplyProgress is posted to the UI
            /// thread with it.
            /// </summary>
            public int progressValue;
            public Control12LeadSubmission owner;
        }

        private sealed partial class ErrorMessageState
        {
            /// <summary>
            /// The text SetStatusMessage posts to ShowMessage.
            /// </summary>
            public string message;
            public Control12LeadSubmission owner;
        }

        private sealed partial class NewFileState
        {
            /// <summary>
            /// Built by OnNewFile; SubmitNewFile runs on a thread-pool task with it.
            /// </summary>
            public TwelveLeadFile newFile;
            public Control12LeadSubmission owner;
        }

        private sealed partial class CatalogDownloadState
        {
            /// <summary>
            /// Written by the catalog task; the UI loop polls downloadDone and then reads
            /// downloadedFiles, which stays null if nothing was set.
            /// </summary>
            public List<TwelveLeadFile> downloadedFiles;
            public bool downloadDone;
            public Control12LeadSubmission owner;
        }

        private sealed partial class ConnectErrorState
        {
            /// <summary>
            /// The exception CreateXSeriesClient posts to ShowConnectError.
            /// </summary>
            public Exception connectError;
            public Control12LeadSubmission owner;
        }

        private sealed class CaseIdState
        {
            public Guid? caseId;
        }

        private sealed class DownloadErrorState
        {
            public Exception downloadError;
            public CatalogDownloadState downloadState;
        }

        private sealed class DelegateCache
        {
            public static Func<WebServiceCatalogItem, CatalogItemPair<WebServiceCatalogItem, WebServiceCatalogTwelveLeadItem>> catalogItemSelector;
            public static Func<CatalogItemPair<WebServiceCatalogItem, WebServiceCatalogTwelveLeadItem>, bool> catalogItemFilter;
            public static readonly DelegateCache Instance = new DelegateCache();

            /// <summary>
            /// Pairs an item with itself cast to a twelve-lead item; Second is null for any other
            /// item type.
            /// </summary>
            internal CatalogItemPair<WebServiceCatalogItem, WebServiceCatalogTwelveLeadItem> WrapCatalogItem(WebServiceCatalogItem item)
            {
                return new CatalogItemPair<WebServiceCatalogItem, WebServiceCatalogTwelveLeadItem>(item, item as WebServiceCatalogTwelveLeadItem);
            }

            /// <summary>
            /// True only when the item is a WebServiceCatalogTwelveLeadItem.
            /// </summary>
            internal bool HasCaseId(CatalogItemPair<WebServiceCatalogItem, WebServiceCatalogTwelveLeadItem> pair)
            {
                return pair.Second != null;
            }
        }

        #endregion Nested Types
    }

}
