/*
 * Holds the bodies of the control's nested state objects, each carrying one value and its owner
 * control so that work started on a worker task can reach the control. Progress, status text and
 * connect errors are written straight into the owner's controls, so those methods must run on the
 * control's thread. A new file is submitted through a blocking Invoke. The catalog download reads
 * the device catalog on the worker, posts progress and errors back with BeginInvoke, and leaves
 * its result in downloadedFiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.Transfer;

namespace RALBEREN.CodeData.SolveRelRetriever
{
    /// <summary>The work of the nested states: each runs on the thread its caller posts it to.</summary>
    public sealed partial class Control12LeadSubmission
    {
        private sealed partial class ProgressState
        {
            public void ApplyProgress()
            {
                owner.m_progressBar.Value = progressValue;
            }
        }

        private sealed partial class ErrorMessageState
        {
            public void ShowMessage()
            {
                owner.m_lblStatus.Text = message;
            }
        }

        private sealed partial class NewFileState
        {
            /// <summary>Runs on a worker task; the submission itself runs on the control's thread.</summary>
            public void SubmitNewFile()
            {
                // Invoke blocks this worker until Submit12Leads has finished on the control's
                // thread, so the file is submitted before the task ends.
                owner.Invoke(new MethodInvoker(() => owner.Submit12Leads(new List<TwelveLeadFile> { newFile })));
            }
        }

        private sealed partial class ConnectErrorState
        {
            public void ShowConnectError()
            {
                // The full exception, with its stack, goes to the log; the user sees only its
                // message, in the status line and in a message box.
                m_log.Error(connectError.ToString());
                owner.SetStatusMessage(connectError.Message);
                MessageBox.Show(connectError.Message, Application.ProductName);
            }
        }

        private sealed partial class CatalogDownloadState
        {
            /// <summary>
            /// Runs on a worker task: reads the device's catalog and keeps its 12-lead cases as
            /// new files to download. downloadDone is always set at the end, since the control
            /// waits for it.
            /// </summary>
            public void DownloadCatalog()
            {
                IWebServiceClient client = owner.m_oWebServerClient;
                // Progress is raised on the client's calling thread, so each value is posted to
                // the control's thread without waiting for it to be shown.
                ProgressHandler onProgress = progress => owner.BeginInvoke(new MethodInvoker(() => owner.OnCatalogProgress(progress)));
                try
                {
                    client.Progress += onProgress;
                    // The selector and filter are built on the first download, and the cached
                    // delegates are reused on every later one.
                    DelegateCache.catalogItemSelector = DelegateCache.catalogItemSelector ?? DelegateCache.Instance.WrapCatalogItem;
                    DelegateCache.catalogItemFilter = DelegateCache.catalogItemFilter ?? DelegateCache.Instance.HasCaseId;
                    // Only the items the filter keeps become files, and they have no FilePath yet.
                    // A missing RTCTime falls back to the local time now. If any step throws,
                    // downloadedFiles keeps its earlier value.
                    downloadedFiles = client.ReadCatalog()
                        .Select(DelegateCache.catalogItemSelector)
                        .Where(DelegateCache.catalogItemFilter)
                        .Select(pair => new TwelveLeadFile
                        {
                            Status = FileStatus.New,
                            Device = DefibType.XSeries,
                            ReceivedTime = pair.Second.RTCTime ?? DateTime.Now,
                            ID = pair.Second.CaseID,
                        }).ToList();
                }
                catch (Exception ex)
                {
                    // The error is shown on the control's thread, posted without waiting, so the
                    // finally block runs at once.
                    var error = new DownloadErrorState { downloadError = ex, downloadState = this };
                    owner.BeginInvoke(new MethodInvoker(() =>
                    {
                        m_log.Error(error.downloadError.ToString());
                        error.downloadState.owner.SetStatusMessage(error.downloadError.Message);
                        MessageBox.Show(error.downloadError.Message, Application.ProductName);
                    }));
                }
                finally
                {
                    // The client is the owner's shared one, so the handler is removed to keep
                    // later calls from posting this download's progress.
                    client.Progress -= onProgress;
                    downloadDone = true;
                }
            }
        }
    }
}
