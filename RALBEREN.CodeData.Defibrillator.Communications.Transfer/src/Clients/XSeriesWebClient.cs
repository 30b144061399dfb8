using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Entities;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Helpers;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Interfaces;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Clients
{
    public class XSeriesWebClient : IDeviceClient, IDisposable
    {
        /// <summary> The device URL. </summary>
        private readonly string deviceUrl;

        /// <summary>   The password</summary>
        private readonly string password;

        /// <summary>   True to use TLS. </summary>
        private readonly bool useTLS;

        /// <summary>   The username. </summary>
        private readonly string username;

        /// <summary>   The HTTP client. </summary>
        private HttpClient _httpClient;

        /// <summary>
        ///     Gets or sets the HTTP client.
        /// </summary>
        internal HttpClient HttpClient
        {
            get { return _httpClient; }
            set { _httpClient = value; }
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="deviceUrl">    URL of the device.</param>
        public XSeriesWebClient(string deviceUrl)
            : this(deviceUrl, false, Resources.defaultUsername, Resources.defaultPassword) { }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="deviceUrl">    URL of the device</param>
        /// <param name="username">     Username</param>
        /// <param name="password">     Password</param>
        public XSeriesWebClient(string deviceUrl, string username, string password)
            : this(deviceUrl, false, username, password) { }

        /// <summary>
        ///     Constructor
        /// </summary>
        ///
        /// <param name="deviceUrl">    URL of the device</param>
        /// <param name="useTLS">       True to use TLS</param>
        /// <param name="username">     Username</param>
        /// <param name="password">     Password</param>
        internal XSeriesWebClient(string deviceUrl, bool useTLS, string username = "", string password = "")
        {
            this.deviceUrl = deviceUrl;
            this.username = !string.IsNullOrWhiteSpace(username) ? username : Resources.defaultUsername;
            this.password = !string.IsNullOrWhiteSpace(password) ? password : Resources.defaultPassword;
            this.useTLS = useTLS;
        }

        /// <summary>
        ///     Get the list of available cases
        /// </summary>
        /// <exception cref="UnsuccessfulTransferException">    Thrown when an unsuccessful transfer
        ///                                                     error condition occurs.</exception>
        /// <returns>   The available cases. </returns>
        public async Task<List<XCaseCatalogItem>> GetAvailableCases()
        {
            var uri = GetUri();

            using (var memoryStream = await GetAsync(uri, Resources.applicationXml, true))
            {
                return ParseCaseCatalog(memoryStream);
            }
        }

        /// <summary>   Parses a case catalog.  </summary>
        /// <param name="memoryStream"> The stream holding the content. </param>
        /// <returns>   A List of cases.  </returns>
        private List<XCaseCatalogItem> ParseCaseCatalog(MemoryStream memoryStream)
        {
            var cases = new List<XCaseCatalogItem>();
            var stringContent = Encoding.UTF8.GetString(memoryStream.ToArray());

            if(!string.IsNullOrWhiteSpace(stringContent))
            {
                cases = ParseCaseCatalog(stringContent);                
            }
            return cases;
        }

        /// <summary>   Parses the given string. </summary>
        /// <param name="stringContent">    Content of the string. </param>
        /// <returns>   A List of cases.  </returns>
        private List<XCaseCatalogItem> ParseCaseCatalog(string stringContent)
        {
            var catalog = JObject.Parse(stringContent);
            var collection = catalog[Resources.collection];

            var cases = new List<XCaseCatalogItem>();
            var items = collection?[Resources.items];
            if (items != null)
            {
                var itemsStr = items.ToString();

                cases = JsonConvert.DeserializeObject<List<XCaseCatalogItem>>(itemsStr, new MultipleFormatIsoDateTimeConverter { DateTimeFormats = new List<string> { "yyyy-MM-ddTHH:mm:ss.fffZ", "yyyy-MM-ddTHH:mm:sszzzz" } });
            }
            return cases;
        }

        /// <summary>   Gets a case. </summary>
        /// <param name="caseId">   Case ID. </param>
        /// <returns><see cref="GetFileResponse"/>.</returns>
        public async Task<GetFileResponse> GetCase(string caseId)
        {
            var uri = GetUri(caseId);

            var memoryStream = await GetAsync(uri, Resources.applicationXml, true);
            return new GetFileResponse
            {
                FileStream = memoryStream,
                FileName = string.Format(Resources.ralberen, caseId ?? $"Case_{DateTime.UtcNow:O}")
            };
        }

        /// <summary>   Gets a case audio. </summary>
        /// <param name="caseId">   Audio case ID. </param>
        /// <returns><see cref="GetFileResponse"/>.</returns>
        public async Task<GetFileResponse> GetCaseAudio(string caseId)
        {
            var uri = GetUri(caseId);

            var memoryStream = await GetAsync(uri, Resources.applicationOctetStream);
            return new GetFileResponse
            {
                FileStream = memoryStream,
                FileName = string.Format(Resources.zav, caseId)
            };
        }

        /// <summary>   Gets a URI. </summary>
        /// <param name="caseId">   (Optional) An asset ID to be added to the URL. </param>
        /// <returns>   The URI. </returns>
        private Uri GetUri(string caseId = null)
        {
            var uriBuilder = CreateUriBuilder();

            if (useTLS)
            {
                uriBuilder.Scheme = "https";
            }

            uriBuilder.Path = Resources.apiCases;

            if (!string.IsNullOrWhiteSpace(caseId))
            {
                uriBuilder.Path += string.Format(Resources.apiAuidLine1, caseId);
            }
            return uriBuilder.Uri;
        }

        /// <summary>   Gets all the numerics. </summary>
        /// <returns><see cref="GetFileResponse"/>.</returns>
        public async Task<GetFileResponse> GetNumerics()
        {
            var uri = GetNumericsUri();

            var memoryStream = await GetAsync(uri, Resources.applicationXml, true);
            return new GetFileResponse
            {
                FileStream = memoryStream,
                FileName = string.Format(Resources.xslash, DateTime.UtcNow)
            };
        }

        /// <summary>   Gets the numerics URI. </summary>
        /// <returns>   The URI. </returns>
        private Uri GetNumericsUri()
        {
            var uriBuilder = CreateUriBuilder();

            if (useTLS)
            {
                uriBuilder.Scheme = "https";
            }

            uriBuilder.Path = string.Format(Resources.xrxCGI, Resources.xrxCommand, Resources.get_xpm);
            uriBuilder.Query = Resources.objectOid;

            return uriBuilder.Uri;
        }

        /// <summary>   Creates a URI builder.  </summary>
        /// <returns>   The new URI builder.  </returns>
        private UriBuilder CreateUriBuilder()
        {
            UriBuilder uriBuilder;
            if (deviceUrl.Contains(Resources.colon))
            {
                var parts = deviceUrl.Split(':');
                uriBuilder = new UriBuilder(Resources.httpScheme, parts[0]);
                if (int.TryParse(parts[1], out var port))
                {
                    uriBuilder.Port = port;
                }
            }
            else
            {
                uriBuilder = new UriBuilder(Resources.httpScheme, deviceUrl);
            }
            return uriBuilder;
        }

        /// <summary>   Gets the HTTP asynchronous. </summary>
        /// <exception cref="UnsuccessfulTransferException">    Thrown when an unsuccessful transfer
        ///                                                     error condition occurs.</exception>
        /// <param name="uri">                  URI of the uri. </param>
        /// <param name="accept">               The accept. </param>
        /// <param name="acceptEncoding">       (Optional) True to accept encoding. </param>
        private async Task<MemoryStream> GetAsync(Uri uri, string accept, bool acceptEncoding = false)
        {
            MemoryStream ms;

            // Only a client made here is disposed here; an injected one serves later requests too.
            using (var ownClient = HttpClient == null ? new HttpClient() : null)
            {
                var httpClient = HttpClient ?? ownClient;
                httpClient.DefaultRequestHeaders.Authorization = GetHeaders(username, password);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(accept));
                if (acceptEncoding)
                {
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Clear();
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
                }

                using var response = await httpClient.GetAsync(uri);
                if (!response.IsSuccessStatusCode)
                {
                    throw new UnsuccessfulTransferException(response.ReasonPhrase);
                }

                if (response.Content.Headers.ContentEncoding.Contains("gzip"))
                {
                    ms = await DecompressResponseToMemoryStream(response);
                }
                else
                {
                    ms = await ReadResponseToMemoryStream(response);
                }

                return ms;
            }
        }

        /// <summary>   Gets the headers for the HTTP client. </summary>
        /// <param name="username"> The username. </param>
        /// <param name="password"> The password. </param>
        /// <returns>   The headers.  </returns>
        private AuthenticationHeaderValue GetHeaders(string username, string password)
        {
            return new AuthenticationHeaderValue(
                Resources.basic,
                Convert.ToBase64String(
                    Encoding.UTF8.GetBytes(string.Format(Resources.usernamePassword, username, password))));
        }

        /// <summary>   Decompress the response to memory stream. </summary>
        /// <param name="response"> The HTTP service response message. </param>
        /// <returns>   A MemoryStream.  </returns>
        private async Task<MemoryStream> DecompressResponseToMemoryStream(HttpResponseMessage response)
        {
            using (var responseStream = await response.Content.ReadAsStreamAsync())
            {
                return CompressionHelper.DecompressStream(responseStream);
            }
        }

        /// <summary>   Reads the response to memory stream. </summary>
        /// <param name="response"> The HTTP service response message. </param>
        /// <returns>   A MemoryStream.  </returns>
        private async Task<MemoryStream> ReadResponseToMemoryStream(HttpResponseMessage response)
        {
            var ms = new MemoryStream();
            using (var responseStream = await response.Content.ReadAsStreamAsync())
            {
                responseStream.CopyTo(ms);
            }
            ms.Position = 0;
            return ms;
        }

        #region IDisposable implementation

        /// <summary>   
        /// Releases resources held by the client.
        /// </summary>
        public void Dispose()
        {
            // There is no current implementation in the class to dispose  
        }
        #endregion
    }
}
