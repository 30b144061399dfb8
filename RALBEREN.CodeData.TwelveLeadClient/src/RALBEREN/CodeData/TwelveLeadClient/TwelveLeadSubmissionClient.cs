using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using RALBEREN.CodeData.TwelveLeadClient.BusinessEntities;

namespace RALBEREN.CodeData.TwelveLeadClient
{
    /// <summary>
    /// Type to manage the 2.0 TwelveLead Service.
    /// </summary>
    public class TwelveLeadSubmissionClient
    {
        /// <summary>
        /// Gets or sets the name of the remote 12-Lead Service to send the 12-Lead file to.
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Gets or sets the assigned Ralberen username.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password associated to the assigned Ralberen username.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the first name of the assigned patient;this is a required field.
        /// </summary>
        public string PatientFirstName { get; set; }

        /// <summary>
        /// Gets or sets the middle name of the assigned patient;this is an optional field.
        /// </summary>
        public string PatientMiddleName { get; set; }

        /// <summary>
        /// Gets or sets the last name of the assigned patient;this is an optional field.
        /// </summary>
        public string PatientLastName { get; set; }

        /// <summary>
        /// Gets or sets the assigned patient Id (often called Identifier - such as the Patient Care Report); this is a required field.
        /// </summary>
        public string PatientID { get; set; }

        /// <summary>
        /// Gets or sets the name of the assigned Ralberen Distribution List.
        /// </summary>
        public string DistributionList { get; set; }

        /// <summary>
        /// Closing the gzip stream before reading the buffer is required, because the gzip footer
        /// is only written on close. Reading earlier gives a truncated archive. Any failure is
        /// wrapped in a single resource-text exception that keeps the cause as the inner exception.
        /// </summary>
        private byte[] GzipCompress(byte[] buffer)
        {
            var compressedStream = new MemoryStream();
            var zipStream = new GZipStream(compressedStream, CompressionMode.Compress);
            try
            {
                zipStream.Write(buffer, 0, buffer.Length);
                // This Close must come before ToArray; MemoryStream.ToArray still works after the
                // stream is closed.
                zipStream.Close();
                compressedStream.Flush();
                buffer = compressedStream.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception(Resource.Resources.CompressStreamError, ex);
            }
            finally
            {
                compressedStream.Close();
            }

            return buffer;
        }

        /// <summary>
        /// Inflates a gzip buffer completely into memory. Bad or truncated input is rethrown as a
        /// wrapped exception with the cause as the inner exception.
        /// </summary>
        private byte[] GzipDecompress(byte[] buffer)
        {
            var decompressedStream = new MemoryStream();
            var zipStream = new GZipStream(new MemoryStream(buffer), CompressionMode.Decompress);
            try
            {
                zipStream.CopyTo(decompressedStream);
                decompressedStream.Flush();
                buffer = decompressedStream.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception(Resource.Resources.DecompressStreamError, ex);
            }
            finally
            {
                decompressedStream.Close();
            }

            return buffer;
        }

        /// <summary>
        /// Returns the Base64 MD5 of the stream from its current position to the end, then rewinds
        /// to the start so the caller can read it again.
        /// </summary>
        private string MD5FromStream(Stream target)
        {
            using (MD5 md5 = MD5.Create())
            {
                string hash = Convert.ToBase64String(md5.ComputeHash(target));
                target.Seek(0, SeekOrigin.Begin);
                return hash;
            }
        }

        /// <summary>
        /// Replaces the process-wide certificate callback, so every HTTPS call in the AppDomain is
        /// affected, not only this client. A certificate is accepted only when the TLS policy
        /// reports no errors.
        /// </summary>
        private void InitiateSSLTrust()
        {
            System.Net.ServicePointManager.ServerCertificateValidationCallback =
                  new System.Net.Security.RemoteCertificateValidationCallback((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
        }

        /// <summary>
        /// This call will return the details of the distribution lists that the user can access.
        /// </summary>
        /// <returns></returns>
        public List<string> GetDistributionLists()
        {
            // Sign-in details are sent as Basic auth on every call; nothing here keeps a session.
            var headerData = new HeaderData
            {
                UserName = UserName,
                Password = Password,
                ClientType = SourceType.XSeries
            };

            using WebClient client = new WebClient();
            try
            {
                // Headers must be filled before the download starts, because WebClient sends
                // whatever is present when the request is made.
                headerData.FillHeader(client.Headers);
                InitiateSSLTrust();
                string url = string.Format("https://{0}/TwelveLeadService.svc/TwelveLead/DistributionLists", Server);
                byte[] response = client.DownloadData(url);

                // The reply is inflated only when the server says it is gzip; otherwise the bytes
                // are parsed as plain JSON. A missing header is treated as empty.
                if ((client.ResponseHeaders[HttpResponseHeader.ContentEncoding] ?? string.Empty).Contains("gzip"))
                {
                    response = this.GzipDecompress(response);
                }

                 DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof (DistributionListsResponse));
                 DistributionListsResponse dl;
                 using (MemoryStream ms = new MemoryStream(response))
                 {
                     dl = (DistributionListsResponse)ser.ReadObject(ms);
                 }

                 // The getter never returns null; a reply without the field gives an empty list.
                 return dl.DistributionLists;
            }
            catch (Exception ex)
            {
                // Every failure, including network, gzip and JSON errors, becomes one exception
                // with the cause as the inner exception.
                throw new Exception(Resource.Resources.GetDistributionListsError, ex);
            }
        }

        /// <summary>
        /// This call will filter a TwelveLeadInfo object through the assigned patient information and assigned destination, and submit this information in a device saves TwelveLead format
        /// </summary>
        /// <param name="twelveLead"></param>
        /// <returns></returns>
        public bool SubmitTwelveLead(TwelveLeadInfo twelveLead)
        {
            // This call identifies itself with a different client type than GetDistributionLists
            // does.
            var headerData = new HeaderData
                {
                    UserName = UserName,
                    Password = Password,
                    ClientType = SourceType.InternalTool
                };

            var payload = new DeviceTwelveLeadSaveMessage();
            payload.DistributionList = new DistributionInfo()
            {
                Destination = DistributionList,
                DestinationType = DestinationType.DistributionList,
            };
            // Only one recording is sent per submission, even though the message can hold a list.
            payload.TwelveLeads = new List<TwelveLeadInfo>();
            // The key was never set - make one up now.
            if (twelveLead.TwelveLeadKey == null)
            {
                // A key is assigned to the caller's own object, so it stays set after this call
                // and a resend reuses the same key.
                twelveLead.TwelveLeadKey = Guid.NewGuid();
            }

            payload.TwelveLeads.Add(twelveLead);

            payload.Patient = new PatientInfo()
            {
                FirstName = PatientFirstName,
                LastName = PatientLastName,
                MiddleName = PatientMiddleName,
                PatientId = PatientID,
            };

            // Serialization and compression run outside the try block, so their errors are thrown
            // to the caller instead of returning false.
            using WebClient client = new WebClient();

            MemoryStream dataStream = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(DeviceTwelveLeadSaveMessage));
            ser.WriteObject(dataStream, payload);
            // The rewind has no effect on ToArray, which copies the whole buffer whatever the
            // position.
            dataStream.Seek(0, SeekOrigin.Begin);

            byte[] payloadBytes = dataStream.ToArray();
            payloadBytes = this.GzipCompress(payloadBytes);
            // The checksum covers the compressed bytes exactly as they are sent, not the JSON.
            // Recompressing after this line would break the Content-MD5 check.
            headerData.ContentMD5 = this.MD5FromStream(new MemoryStream(payloadBytes));

            try
            {
                headerData.FillHeader(client.Headers);
                // Content-Encoding tells the server to inflate the body before parsing it. This
                // line and the compression step must change together.
                client.Headers[HttpRequestHeader.ContentEncoding] = "gzip";
                InitiateSSLTrust();
                string url = string.Format("https://{0}/TwelveLeadService.svc/TwelveLead/DeviceSave", Server);
                client.UploadData(url, "POST", payloadBytes);
            }
            catch (Exception)
            {
                // Only transport or HTTP failures end up here, and their details are dropped; the
                // caller sees only false.
                return false;
            }
            return true;
        }
    }
}
