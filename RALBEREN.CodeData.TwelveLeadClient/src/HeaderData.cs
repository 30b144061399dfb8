using System;
using System.Linq;
using System.Text;
using System.Net;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    /// <summary>
    /// This is a client side helper type for making calls against the TwelveLead service
    /// </summary>
    public class HeaderData
    {
        /// <summary>
        /// RALBERENLink Username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// RALBERENLink Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// This header content is used for validating the information being passed by DUN is the same information when received.
        /// </summary>
        public string ContentMD5 { get; set; }

        /// <summary>
        /// This header content is the key that gets issued from DUN to allow someone to navigate navigate other services within the ecosystem without needing to reauthenticate
        /// </summary>
        public string SessionInfo { get; set; }

        /// <summary>
        /// Identifies the type of client being used to the challenge service
        /// </summary>
        public Guid? ClientType { get; set; }

        /// <summary>
        /// Contains complete WebHeaderCollection
        /// </summary>
        public WebHeaderCollection Header { get; set; }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public HeaderData()
        {
        }

        /// <summary>
        /// Initializes the HeaderData type from an HTTP headercollection
        /// </summary>
        /// <param name="headerCollection"></param>
        public HeaderData(WebHeaderCollection headerCollection)
        {
            // An empty or missing collection leaves every property null.
            if (headerCollection == null || headerCollection.Count == 0)
            {
                return;
            }

            string authorization = headerCollection[HttpRequestHeader.Authorization];
            string contentMD5 = headerCollection[HttpRequestHeader.ContentMd5];
            string sessionInfo = headerCollection["RALBERENSession"];
            string clientTypeGuid = headerCollection["RALBERENClientType"];

            if (!string.IsNullOrEmpty(authorization))
            {
                try
                {
                    string[] authPart = authorization.Split(' ');
                    // Only the Basic scheme is read; any other scheme leaves the user name and
                    // password null.
                    if (authPart.Length > 1 && authPart[0] == "Basic")
                    {
                        // Bad Base64 throws here and is caught below, leaving the credentials
                        // unset.
                        string authString = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(authPart[1]));
                        // Splitting at most twice keeps any colons in the password. For example,
                        // "u:a:b" gives user "u" and password "a:b".
                        string[] authComponents = authString.Split(new[] { ':' }, 2);
                        if (authComponents.Length > 1)
                        {
                            this.UserName = authComponents[0];
                            this.Password = authComponents[1];
                        }
                    }
                }
                catch
                {

                }
            }
            this.ContentMD5 = contentMD5;
            this.SessionInfo = sessionInfo;
            if (!string.IsNullOrEmpty(clientTypeGuid))
            {
                try
                {
                    // A malformed Guid string is ignored, and ClientType stays null.
                    ClientType = new Guid(clientTypeGuid);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Allows header information to be added to an existing WebHeaderCollection
        /// </summary>
        /// <param name="targetCollection"></param>
        public void FillHeader(WebHeaderCollection targetCollection)
        {
            if (targetCollection != null)
            {
                // Null parts become empty strings, so the header is always written. For example,
                // user "u" with a null password encodes "u:".
                string combined = string.Format("{0}:{1}", this.UserName ?? "", this.Password ?? "");
                // Any Authorization value already in the collection is overwritten.
                targetCollection[HttpRequestHeader.Authorization] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(combined));
                if (!string.IsNullOrEmpty(this.ContentMD5))
                {
                    // The optional headers are written only when they have a value, so any
                    // existing value is not cleared.
                    targetCollection[HttpRequestHeader.ContentMd5] = this.ContentMD5;
                }
                if (!string.IsNullOrEmpty(this.SessionInfo))
                {
                    targetCollection["RALBERENSession"] = this.SessionInfo;
                }
                if (this.ClientType != null)
                {
                    // A nullable Guid's ToString gives the same "D" format that the parsing
                    // constructor above accepts.
                    targetCollection["RALBERENClientType"] = this.ClientType.ToString();
                }
            }
        }

        /// <summary>
        /// Converts the HeaderData to a WebHeaderCollection
        /// </summary>
        /// <returns></returns>
        public WebHeaderCollection ToWebHeader()
        {
            // Builds a new collection each time, so changes to it do not affect the Header
            // property.
            WebHeaderCollection headers = new WebHeaderCollection();
            this.FillHeader(headers);
            return headers;
        }
    }
}
