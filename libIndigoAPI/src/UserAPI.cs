/*
 * Fetches user information from the onezone user endpoint on Host, sending the configured token,
 * and returns the response body as text. The constructor runs Init to load Host, Port and Token
 * from settings before UserInfo builds its request. Unlike the file and metadata calls, failures
 * are not turned into null: exceptions reach the caller.
 */
using System;
using System.Net.Http;

namespace libIndigoAPI
{
    /// <summary>
    /// User Class, providing the user informations returned by the API.
    /// </summary>
    /// 
    /// <example>
    /// UserAPI user = new UserAPI();
    /// </example>
    public class UserAPI : BaseAPI
    {

        #region Constants

        private const string API_USER_INFO = "/api/v3/onezone/user";

        #endregion

        #region Public Methods

        public UserAPI()
        {
            this.Init();
        }

        /// <summary>
        /// Getting user information
        /// </summary>
        /// <returns>The user information as returned by the service</returns>
        public async System.Threading.Tasks.Task<string> UserInfo() {
            try
            {
                // Uses Host, not Host_Data, joined to Port with a colon.
                var host = String.Format("{0}:{1}", Host, Port);

                String result = "";
                using (var client = new HttpClient())
                {
                    // Adds another process-wide handler on every call, with the same rule as the
                    // one Init registers.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(
                  delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
                  { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; }
            );
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                    client.BaseAddress = new Uri(host);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Add(API_AUTH_TOKEN, Token);

                    // API_USER_INFO starts with '/', so it replaces any path in BaseAddress and is
                    // resolved against the scheme, host and port only.
                    HttpResponseMessage response = await client.GetAsync(API_USER_INFO);
                    response.EnsureSuccessStatusCode();
                    result = await response.Content.ReadAsStringAsync();
                }
                return result;
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace. Callers must handle
                // HttpRequestException from a non-success status as well as network and URI
                // errors.
                throw;
            }

        }

        /// <summary>
        /// Matches the RemoteCertificateValidationCallback signature, so it can be registered as a
        /// handler. It accepts a certificate only when no policy errors were reported, the same
        /// rule as the inline delegates.
        /// </summary>
        public static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        #endregion
    }
}
