using System;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    /// <summary>
    /// This type is used to supply filetype information for the TwelveLeadInfo type.
    /// </summary>
    public class FileType
    {
        /// <summary>
        /// These values are wire identifiers the server compares against and must not be changed.
        /// Only the leading bytes differ between them.
        /// </summary>
        public static readonly Guid Pdf = new Guid("9A25FD49-F88D-4C3D-BAB2-017E8E43BB95");
        public static readonly Guid Eseries = new Guid("9925FD49-F88D-4C3D-BAB2-017E8E43BB95");
        public static readonly Guid Xseries = new Guid("A025FD49-F88D-4C3D-BAB2-017E8E43BB95");
    }

    /// <summary>
    /// Client-type identifiers sent in the RALBERENClientType header and in TwelveLeadInfo. Unknown
    /// is the all-zero Guid.
    /// </summary>
    public class SourceType
    {
        public static readonly Guid Unknown = Guid.Empty; 
        public static readonly Guid None = new Guid("3a8e99dd-7e23-e011-9394-000c29ed1f1c");
        public static readonly Guid Dun = new Guid("3b8e99dd-7e23-e011-9394-000c29ed1f1c");
        public static readonly Guid FieldLink = new Guid("3c8e99dd-7e23-e011-9394-000c29ed1f1c");
        public static readonly Guid ThirdParty = new Guid("3e8e99dd-7e23-e011-9394-000c29ed1f1c");
        public static readonly Guid InternalTool = new Guid("3F8E99DD-7E23-E011-9394-000C29ED1F1C");
        public static readonly Guid XSeries = new Guid("408E99DD-7E23-E011-9394-000C29ED1F1C");
    }

    /// <summary>
    /// The numbers are serialized as they are, so existing values must keep their numbers.
    /// </summary>
    public enum DestinationType
    {
        Email = 0,
        Fax = 1,
        DistributionList = 2,
    }
}
