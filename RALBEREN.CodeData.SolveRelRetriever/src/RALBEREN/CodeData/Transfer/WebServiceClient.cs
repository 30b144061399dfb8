/*
 * Reads an X Series device's case catalog and case files over HTTP, through a device client made
 * from BaseURL. Create gives the client for a service type. Each call opens its own device client,
 * disposes it afterwards, and blocks on the asynchronous device call through Wait. Progress is
 * reported as 0 at the start and 100 at the end; a file read adds percentages in between when the
 * stream's length is known.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RALBEREN.CodeData.Defibrillator.Communications.Shared;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Entities;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Factories;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Interfaces;

namespace RALBEREN.CodeData.Transfer
{
    /// <summary>Makes the client of a device's web service.</summary>
    public abstract class WebServiceClient
    {
        public static IWebServiceClient Create(WebServiceType type)
        {
            switch (type)
            {
                case WebServiceType.XSeries:
                    return new XSeriesWebServiceClient();
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Runs an asynchronous call of the device client off this thread and waits for it; on a
        /// thread with a message loop the window keeps being served meanwhile.
        /// </summary>
        protected static T Wait<T>(Func<Task<T>> call)
        {
            // Task.Run starts the call on the thread pool, so its continuations need nothing from
            // this thread, which stays blocked in the loop below.
            Task<T> task = Task.Run(call);
            // Checking every 10 ms lets DoEvents pump the window's messages between checks; on a
            // thread with no message loop it simply waits.
            while (!task.Wait(10))
            {
                if (Application.MessageLoop)
                    Application.DoEvents();
            }
            // If the call failed, Result throws an AggregateException that holds the error.
            return task.Result;
        }
    }

    /// <summary>An X Series device's web API, through 006's client; BaseURL gives its host and port.</summary>
    internal sealed class XSeriesWebServiceClient : WebServiceClient, IWebServiceClient
    {
        private const int COPY_BLOCK_SIZE = 65536;

        public string BaseURL { get; set; }
        public event ProgressHandler Progress;

        public List<WebServiceCatalogItem> ReadCatalog()
        {
            OnProgress(0);
            using (IDeviceClient client = CreateDeviceClient())
            {
                List<XCaseCatalogItem> cases = Wait(() => client.GetAvailableCases());
                OnProgress(100);
                return cases.Select(ToCatalogItem).ToList();
            }
        }

        public void Read(string path, Guid id, bool overwrite)
        {
            OnProgress(0);
            using (IDeviceClient client = CreateDeviceClient())
            {
                GetFileResponse response = Wait(() => client.GetCase(id.ToString()));
                Stream source = response.FileStream;
                // With overwrite false, CreateNew throws if path already exists.
                using (var target = new FileStream(path, overwrite ? FileMode.Create : FileMode.CreateNew))
                {
                    var buffer = new byte[COPY_BLOCK_SIZE];
                    // This is the count of bytes left from the current position, or 0 for an
                    // unseekable stream, which then reports only 0 and 100. For example, with
                    // 200000 bytes left, the first 65536-byte block gives 100*65536/200000 = 32.
                    long length = source.CanSeek ? source.Length - source.Position : 0;
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, read);
                        if (length > 0)
                            OnProgress((int)(100 * target.Length / length));
                    }
                }
            }
            OnProgress(100);
        }

        private IDeviceClient CreateDeviceClient()
        {
            // Only the host and the authority (the host plus any non-default port) of BaseURL are
            // used; its path plays no part.
            var uri = new Uri(BaseURL);
            var device = new DeviceInfo { Name = uri.Host, Address = uri.Authority, DeviceCommunicationType = DeviceCommunicationType.Http };
            return new DeviceClientFactory().CreateDeviceClient(device);
        }

        private static WebServiceCatalogItem ToCatalogItem(XCaseCatalogItem item)
        {
            WebServiceCatalogItem result;
            // Only cases with at least one 12-lead become twelve-lead items. Their CaseID is null
            // when CaseId does not parse as a GUID.
            if (item.NumOf12Leads > 0)
            {
                Guid caseId;
                result = new WebServiceCatalogTwelveLeadItem
                {
                    RTCTime = item.StartTime,
                    CaseID = Guid.TryParse(item.CaseId, out caseId) ? caseId : (Guid?)null,
                };
            }
            else
            {
                result = new WebServiceCatalogItem();
            }
            result.Id = item.CaseId;
            result.FileName = item.Filename;
            result.StartTime = item.StartTime;
            return result;
        }

        /// <summary>
        /// The handlers run on whichever thread made the call, which for Read and ReadCatalog is
        /// the caller's thread.
        /// </summary>
        private void OnProgress(int progress)
        {
            Progress?.Invoke(progress);
        }
    }
}
