using System;
using System.IO;
using System.Net;
using TeltaTro.MelsaNex.micm;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// Provides access to WFS servers.    
    /// </summary>
    public class WfsCommunicate
    {
        #region Exceptions
        /// <summary>
        /// Thrown on an error attempting to communicate with the WFS, or
        /// a WFS errors report returned from the WFS and not the requested data.
        /// </summary>
        public class WfsCommunicateException : Exception
        {
            public WfsCommunicateException(string msg, Exception inner) : base(msg, inner)
            {
            }

            public WfsCommunicateException(Exception inner)
                : base("", inner)
            {
            }

            protected WfsCommunicateException(string msg)
                : base(msg)
            {
            }
        }

        /// <summary>
        /// Thrown for an unsupported URI, only http and https are supported.
        /// </summary>
        public class WfsUriException : WfsCommunicateException
        {
            public WfsUriException(string msg)
                : base(msg)
            {
            }
        }

        /// <summary>
        /// Thrown for an WFS Exception Report returned from the WFS.
        /// </summary>
        public class WfsExceptionReportException : WfsCommunicateException
        {
            public WfsExceptionReportException(string msg)
                : base(msg)
            {
            }
        }
        #endregion

        #region Data Members
        // In a real implementation the members, could and in most cases should be
        // protected by locks.

        protected Uri _getUri;
        protected Uri _postUri;
        protected IntPtr _hwndOwner;
        protected int _requestTimeout;
        protected int _readWriteTimeout;
        #endregion

        /// <summary>
        /// The single-uri form uses the same address for both GET and POST.
        /// </summary>
        public WfsCommunicate(string uri, IntPtr hwndOwner, int requestTimeout, int readWriteTimeout)
            : this(uri, uri, hwndOwner, requestTimeout, readWriteTimeout)
        {
            _getUri = new Uri(uri);
        }

        #region Construction

        ///<summary>
        /// Initializes a new instance of the WFClient object.
        /// Throws WfsUriException if getUri or postUri are not supported.
        /// Throws WfsCommunicateException on an error creating the WfsCommunicate object
        /// </summary>
        ///
        /// <param name="getUri"> The http Uri of the DescribeFeatureType and GetCapabilities request handlers
        ///                       on the WFS server. </param>
        ///
        /// <param name="postUri"> The http Uri of the GetFeature and default UrlString request handler on
        ///                        the WFS server. </param>
        /// 
        /// <param name="hwndOwner">The window handle for the owner window.</param>
        /// 
        /// <param name="requestTimeout">The time, in milliseconds, taken to connect to the uri.</param>
        /// 
        /// <param name="readWriteTimeout">The time, in milliseconds, taken to read from/write to a stream.</param>
        public WfsCommunicate(string getUri, string postUri, IntPtr hwndOwner, int requestTimeout, int readWriteTimeout)
        {
            // Every construction failure is rewrapped as WfsCommunicateException, except a
            // WfsUriException for an unsupported scheme, which passes through as is.
            try
            {

                // One of the two URIs may be null. Get or Post for the missing one then fails when
                // it is sent, not here.
                if (null == getUri && null == postUri)
                {
                    throw new ArgumentException(string.Format("Arguments {0} and {1} cannot both be null.", "getUri", "postUri"));
                }

                if (IntPtr.Zero == hwndOwner)
                {
                    throw new ArgumentException(string.Format("Argument {0} cannot be zero.", "hwndOwner"), "hwndOwner");
                }

                // Both timeouts are in milliseconds and must be at least 1.
                if (requestTimeout < 1)
                {
                    throw new ArgumentException(string.Format("Argument {0} cannot be zero or negative.", "requestTimeout"), "requestTimeout");
                }

                if (readWriteTimeout < 1)
                {
                    throw new ArgumentException(string.Format("Argument {0} cannot be zero or negative.", "readWriteTimeout"), "readWriteTimeout");
                }

                // A string that does not parse as a URI raises UriFormatException, which is
                // wrapped with its message kept.
                _getUri = getUri != null ? new Uri(getUri) : null;
                ValidateUri(_getUri);

                _postUri = postUri != null ? new Uri(postUri) : null;
                ValidateUri(_postUri);

                _hwndOwner = hwndOwner;
                _requestTimeout = requestTimeout;
                _readWriteTimeout = readWriteTimeout;
            }
            catch (WfsUriException)
            {
                throw;
            }
            catch (UriFormatException ex)
            {
                throw new WfsCommunicateException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw new WfsCommunicateException(ex);
            }
        }

        private static void ValidateUri(Uri uri)
        {
            if (null != uri && "http" != uri.Scheme && "https" != uri.Scheme)
            {
                throw new WfsUriException(uri.Scheme);
            }
        }
        #endregion

        ///<summary>
        /// Get a response from the WFS server.
        /// Throws a WfsExceptionReportException if an error report is returned.
        ///</summary>
        ///<param name="responseFilename">Path to file to save response.</param>
        public void Get(string responseFilename)
        {
            SendWebRequest(_getUri, null, responseFilename);
        }

        ///<summary>
        /// Post a request to and get a response from the WFS server.
        /// Throws a WfsExceptionReportException if an error report is returned.
        ///</summary>
        ///<param name="postFilename">Path to file containing the post data.</param>
        ///<param name="responseFilename">Path to file to save response.</param>
        ///<param name="keepPostFile">Flag to indicate whether to delete the post data file if created.</param>
        public void Post(string postFilename, string responseFilename, bool keepPostFile)
        {
            // A null postFilename is rejected before anything is sent or deleted.
            if (null == postFilename)
            {
                // Throw on postFilename being null irrespective of whether the POST uri 
                //  is supported or whether the file is created to avoid programming errors.
                throw new WfsCommunicateException(new ArgumentNullException("postFilename"));
            }

            try
            {
                SendWebRequest(_postUri, postFilename, responseFilename);
            }
            finally
            {
                // This approach to deleting the file does not support calling the Post method
                // from multiple threads. Some form of unique file name/locking/sync construct would need to be used.
                if (!keepPostFile)
                {
                    if (File.Exists(postFilename))
                    {
                        File.Delete(postFilename);
                    }
                }
            }
        }

        #region Private Members
        private void SendWebRequest(Uri uri, string postFilename, string responseFilename)
        {
            try
            {
                // If no URI was configured for this method, the InvalidOperationException ends up
                // wrapped in a WfsCommunicateException.
                if (null == uri)
                {
                    throw new InvalidOperationException();
                }

                // A null post file selects GET; otherwise the file body is POSTed.
                if (null == postFilename)
                {
                    CredentialManager.DefaultCredentialManager.Get(_hwndOwner, uri, _requestTimeout, _readWriteTimeout, responseFilename);
                }
                else
                {
                    CredentialManager.DefaultCredentialManager.Post(_hwndOwner, uri, _requestTimeout, _readWriteTimeout, postFilename, responseFilename);
                }

                // The response is already saved to responseFilename before this check runs. An
                // error report raises WfsExceptionReportException and the file is left in place.
                CheckExceptionReport(responseFilename);
            }
            catch (WfsCommunicateException)
            {
                throw;
            }
            catch (WebException ex)
            {
                throw new WfsCommunicateException(ex.Message, ex);
            }
            catch (OperationCanceledException ex)
            {
                throw new WfsCommunicateException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw new WfsCommunicateException(ex);
            }
        }

        /// <summary>
        /// Any failure to read the file as an exception report is taken to mean the response is
        /// data. That covers non-XML content and an unexpected root element.
        /// </summary>
        private static void CheckExceptionReport(string fileName)
        {
            // To determine whether a WFS returned valid data or  WFS error report, 
            // this code will attempt to parse the response as an error report.
            try
            {
                var report = new WfsExceptionReport(fileName);
                throw new WfsExceptionReportException(report.ExceptionText);
            }
            catch (WfsExceptionReportException)
            {
                throw;
            }
            catch (Exception)
            {
                // Not a WFS Exception Report, return to have the response file
                // processed as valid data.
            }
        }
        #endregion
    }
}
