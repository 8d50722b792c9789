/*
 * Fetches information about one file or directory from the data service's file endpoint and
 * returns the raw response body as text. The constructor calls Init, which loads Host_Data, Port
 * and Token from the application settings, and getFileInfo builds its base address and auth header
 * from those values, so they must be set before any request. Any failure, from a bad address to a
 * non-success status, is written to the console and reported as null.
 */
using System;
using System.Threading.Tasks;


using System.Net.Http;
using libModel;

namespace libIndigoAPI
{
    public class FileAPI : BaseAPI
    {
        #region Members

        /// <summary>
        /// Constant for listing all files, will be appended after a separator '/' 
        /// </summary>
        const String API_LIST_FILES = "/api/v3/oneprovider/files/";


        #endregion

        public FileAPI()
        {
            Init();
        }

        /// <summary>
        /// Get information for a specific file or directory
        /// </summary>
        /// <param name="namedirectory">the file or directory for accessing information</param>
        /// <returns></returns>
        public async Task<String> getFileInfo(String namedirectory)
        {
            try
            {
                // Joins Host_Data and Port with a colon, so Host_Data has to carry its scheme,
                // since Port is simply appended after it.
                var host = String.Format("{0}:{1}", Host_Data, Port);

                String result = "";
                using (var client = new HttpClient())
                {
                    // Each call adds one more handler to the process-wide validation callback.
                    // Every handler accepts a certificate only when no policy errors were
                    // reported.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(
                        delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
                        { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; }
                    );

                    // This is a process-wide setting, applied before the request so the handshake
                    // may use TLS 1.0, 1.1 or 1.2.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                    client.BaseAddress = new Uri(host);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Add(API_AUTH_TOKEN, Token);

                    // API_LIST_FILES already ends in '/', so "docs" gives the path
                    // "/api/v3/oneprovider/files/docs".
                    HttpResponseMessage response = await client.GetAsync(string.Format("{0}{1}", API_LIST_FILES, namedirectory));
                    // A non-2xx status throws here and ends in the catch below.
                    response.EnsureSuccessStatusCode();
                    result = await response.Content.ReadAsStringAsync();
                }
                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0}", e.Message);
                // Null is the only failure signal callers get; the cause goes only to the console.
                return null;
            }

        }
    }
}
