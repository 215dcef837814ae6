using System;
using System.IO;
using System.Net;

namespace TeltaTro.MelsaNex.micm
{
    /// <summary>
    /// Fetches a URI into a file over HTTP(S). The owner window is where the host would ask for
    /// credentials; a plain download needs none.
    /// </summary>
    public class CredentialManager
    {
        private static readonly CredentialManager _defaultCredentialManager = new CredentialManager();

        public static CredentialManager DefaultCredentialManager
        {
            get { return _defaultCredentialManager; }
        }

        /// <summary>
        /// Sends a GET request and saves the response body to responseFile. Timeouts are in
        /// milliseconds; an HTTP error status raises WebException.
        /// </summary>
        public void Get(IntPtr hwndOwner, Uri uri, int requestTimeout, int readWriteTimeout, string responseFile)
        {
            HttpWebRequest request = CreateRequest(uri, requestTimeout, readWriteTimeout);
            request.Method = "GET";
            SaveResponse(request, responseFile);
        }

        /// <summary>
        /// Sends the contents of postFile as an XML POST request and saves the response body to
        /// responseFile.
        /// </summary>
        public void Post(IntPtr hwndOwner, Uri uri, int requestTimeout, int readWriteTimeout, string postFile, string responseFile)
        {
            HttpWebRequest request = CreateRequest(uri, requestTimeout, readWriteTimeout);
            request.Method = "POST";
            request.ContentType = "text/xml";
            byte[] body = File.ReadAllBytes(postFile);
            request.ContentLength = body.Length;
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(body, 0, body.Length);
            }
            SaveResponse(request, responseFile);
        }

        private static HttpWebRequest CreateRequest(Uri uri, int requestTimeout, int readWriteTimeout)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = requestTimeout;
            request.ReadWriteTimeout = readWriteTimeout;
            return request;
        }

        private static void SaveResponse(HttpWebRequest request, string responseFile)
        {
            using (WebResponse response = request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            using (FileStream fileStream = new FileStream(responseFile, FileMode.Create, FileAccess.Write))
            {
                responseStream.CopyTo(fileStream);
            }
        }
    }
}
