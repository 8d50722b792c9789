/*
 * Reads and writes file metadata through a CDMI-style endpoint, addressing each file as "/cdmi/"
 * plus its path plus the "?metadata" selector. The constructor runs Init, and both methods then
 * open a fresh HttpClient carrying the token it loaded. getMetadata talks to Host_Data and returns
 * the raw response text, or null on any failure. setMetadata sends name/value pairs as a
 * form-encoded PUT to Host and reports true or false. Neither method logs its exceptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using System.Net.Http;
using libModel;

namespace libIndigoAPI
{
    /// <summary>
    /// Metadata object - containing methods for accessing and editing metadata of files
    /// </summary>
    public class MetadataAPI : BaseAPI
    {
        #region Constants

        const String API_METADATA_HEADER_ACCEPT = "application/rdf+xml";

        /// <summary>
        /// This is the prefix of every metadata path, and the file path follows it after a '/'.
        /// </summary>
        const String API_METADATA = "/cdmi";
        const String API_METADATA_HEADER_CONTENTTYPE_JSON = "application/json";
        const String API_METADATA_HEADER_CONTENTTYPE_CDMI = "application/cdmi-object";
        const String CDMI_METADATA = "?metadata";
        /// <summary>
        /// Sent as the X-CDMI-Specification-Version header on reads.
        /// </summary>
        const String API_METADATA_HEADER_XCDMI = "1.1.1";

        #endregion

        public MetadataAPI()
        {
            Init();
        }

        /// <summary>
        /// Get metadata for specific file
        /// </summary>
        /// <param name="file">the file for accessing metadata</param>
        /// <returns></returns>
        public async Task<String> getMetadata(String file)
        {
            try
            {
                string result = string.Empty;

                // Reads go to Host_Data while setMetadata writes to Host, and both use the same
                // Port.
                var host = String.Format("{0}:{1}", Host_Data, Port);

                using (var client = new HttpClient())
                {
                    System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(
                        delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
                        { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; }
                    );

                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                    client.BaseAddress = new Uri(host);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Add(API_AUTH_TOKEN, Token);
                    // Accept was just cleared, so the CDMI object media type is the only type
                    // requested.
                    client.DefaultRequestHeaders.Add("Accept", API_METADATA_HEADER_CONTENTTYPE_CDMI);
                    client.DefaultRequestHeaders.Add("X-CDMI-Specification-Version", API_METADATA_HEADER_XCDMI);

                    
                    // For file "report.csv" the request path is "/cdmi/report.csv?metadata".
                    HttpResponseMessage response = await client.GetAsync(String.Format("{0}/{1}{2}", API_METADATA, file, CDMI_METADATA));
                    response.EnsureSuccessStatusCode();
                    result = await response.Content.ReadAsStringAsync();
                    
                }
                return result;
            }
            catch(Exception)
            {
                // Every exception, including the one EnsureSuccessStatusCode throws for a
                // non-success status, is swallowed and reported as null.
                return null;
            }
        }

        /// <summary>
        /// Set metadata in specific file
        /// </summary>
        /// <param name="file">the file for accessing metadata</param>
        /// <param name="list_metadata">a list of new Metadata</param>
        /// <returns></returns>
        public async Task<Boolean?> setMetadata(String file, ICollection<Metadata> list_metadata)
        {
            try
            {
                // Keyed by Metadata.Name, keeping the first value seen: for names k=1 then k=2,
                // only k=1 is sent. A null Name or a null list throws in this loop and ends as
                // false.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                foreach(Metadata metadata in list_metadata)
                {
                    if (!dict.ContainsKey(metadata.Name))
                    {
                        dict.Add(metadata.Name, metadata.Value);
                    }
                    
                }

                // Encodes the pairs as application/x-www-form-urlencoded, for example
                // name=a&size=1. An empty list gives an empty body.
                var content = new FormUrlEncodedContent(dict);

                var host = String.Format("{0}:{1}", Host, Port);

                string result = "";
                using (var client = new HttpClient())
                {
                    // No validation handler is added here, so the request uses whatever handlers
                    // Init and earlier calls registered.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                    client.BaseAddress = new Uri(host);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Add(API_AUTH_TOKEN, Token);

                    // This asks for a JSON reply, and the reply read below is not passed back to
                    // the caller.
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(API_METADATA_HEADER_CONTENTTYPE_JSON));



                    // The "?metadata" selector keeps the file's content; "a/b.txt" gives "/cdmi/a/b.txt?metadata".
                    HttpResponseMessage response = await client.PutAsync(String.Format("{0}/{1}{2}", API_METADATA, file, CDMI_METADATA), content);
                    response.EnsureSuccessStatusCode();

                    result = await response.Content.ReadAsStringAsync();
                }
                // Only a successful PUT reaches this line and the catch returns false, so the
                // nullable result is never null.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
