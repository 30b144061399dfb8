using System;
using System.Collections.Generic;

namespace RALBEREN.CodeData.Transfer
{
    /// <summary>Progress of a transfer, 0 to 100.</summary>
    public delegate void ProgressHandler(int progress);

    /// <summary>One file from a device over a (Bluetooth) serial port.</summary>
    public interface IBluetoothTransfer
    {
        event ProgressHandler Progress;
        int Port { get; set; }
        int Baud { get; set; }
        void Read(string path);
        void CancelRead();
    }

    public enum WebServiceType
    {
        XSeries,
    }

    /// <summary>A device's web service: its catalog of cases and each case's file.</summary>
    public interface IWebServiceClient
    {
        string BaseURL { get; set; }
        event ProgressHandler Progress;
        List<WebServiceCatalogItem> ReadCatalog();
        void Read(string path, Guid id, bool overwrite);
    }

    /// <summary>A case a device's catalog lists.</summary>
    public class WebServiceCatalogItem
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public DateTime? StartTime { get; set; }

        public override string ToString()
        {
            return StartTime.HasValue ? string.Format("{0} ({1:g})", Id, StartTime.Value.ToLocalTime()) : Id;
        }
    }

    /// <summary>A case that holds 12-lead reports.</summary>
    public class WebServiceCatalogTwelveLeadItem : WebServiceCatalogItem
    {
        public DateTime? RTCTime { get; set; }
        public Guid? CaseID { get; set; }
    }

    public enum NetworkSecurityType
    {
        None = 0,
        WEP,
        WPA,
        WPA2,
    }

    /// <summary>A flash-card reader.</summary>
    public interface IFlashTransfer
    {
        int SuggestedMemoryWindow { get; }
    }
}
