using System;
using System.Configuration;

using System.Net.Http;
using libModel;


namespace libIndigoAPI
{
    /// <summary>
    /// Base class for all objects that requires some kind of API connection
    /// </summary>
    public abstract class BaseAPI
    {
        #region Constants

        protected const String API_AUTH_TOKEN = "X-Auth-Token";

        #endregion

        #region Properties - Private:

        private String _host;
        private String _host_data;
        private String _token;
        private String _port;

        #endregion

        #region Properties - Public

        /// <summary>
        /// Host (URL) of service onezone services
        /// </summary>
        public String Host { get => _host; set => _host = value; }

        /// <summary>
        /// Host (URL) of service onezone data services
        /// </summary>
        public String Host_Data { get => _host_data; set => _host_data = value; }

        /// <summary>
        /// Authentication token for accessing the service
        /// </summary>
        public String Token { get => _token; set => _token = value; }

        /// <summary>
        /// Port of onezone service
        /// </summary>
        public String Port { get => _port; set => _port = value; }
        #endregion

        /// <summary>
        /// Reads HOST_ONEZONE, HOST_DATA, TOKEN and ONEZONE_PORT from application settings. A
        /// missing key leaves its property null, and the request methods then fail when they build
        /// their base URI.
        /// </summary>
        public void Init()
        {
            Host = ConfigurationManager.AppSettings["HOST_ONEZONE"];
            Host_Data = ConfigurationManager.AppSettings["HOST_DATA"];
            Token = ConfigurationManager.AppSettings["TOKEN"];
            Port = ConfigurationManager.AppSettings["ONEZONE_PORT"];
            // Adds a handler to the process-wide certificate callback, so it affects every later
            // HTTPS connection in the application. It accepts a server certificate only when there
            // are no policy errors.
            System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(
                  delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
                  { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; }
              );
        }

    }
}
