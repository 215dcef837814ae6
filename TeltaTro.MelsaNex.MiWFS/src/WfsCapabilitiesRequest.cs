/*
 * Builds WFS request URLs. The abstract WfsRequest validates its constructor arguments, holds the
 * VERSION, SERVICE and REQUEST key/value pairs, and strips those three parameters from a
 * caller-supplied endpoint in CleanUrl. WfsCapabilitiesRequest fixes REQUEST to GetCapabilities
 * and composes its GET URL from the cleaned endpoint plus the three pairs; it offers no POST URL.
 * Each read of WfsCommunicate packages the URLs, hwndOwner and timeouts into a new WfsCommunicate
 * object.
 */
using System;
using System.Globalization;
using System.Linq;


namespace TeltaTro.MelsaNex.MiWFS
{
    public abstract class WfsRequest : IWfsRequest
    {
        protected IntPtr _hwndOwnder;
        protected int _requestTimeout;
        protected int _readWriteTimeout;
        protected readonly System.Collections.Generic.KeyValuePair<string, Version> _requestVersion;
        protected readonly System.Collections.Generic.KeyValuePair<string, string> _request;

        public class WfsRequestException : Exception
        {
            public WfsRequestException(string msg, Exception inner)
                : base(msg, inner)
            {              
            }
        }
       
        protected readonly System.Collections.Generic.KeyValuePair<string, string> _service =
            new System.Collections.Generic.KeyValuePair<string, string>("SERVICE", "WFS");

        /// <summary>
        /// Uses the same address for GET and POST.
        /// </summary>
        protected WfsRequest(string value, string url, IntPtr hwndOwner, Version version, int requestTimeout,int readWriteTimeout)
            : this(value, url, url, hwndOwner, version, requestTimeout, readWriteTimeout)
        {
        }
        protected WfsRequest(string value, string getUrl, string postUrl, IntPtr hwndOwner,Version version, int requestTimeout,int readWriteTimeout)
        {
            // One of the two URLs may be null, but not both. hwndOwner must be non-zero, version
            // non-null, and both timeouts at least 1.
            if (getUrl == null && postUrl == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Arguments {0} and {1} cannot both be null.", "getUrl", "postUrl"));
            }
            if (IntPtr.Zero == hwndOwner)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Argument {0} cannot be zero.", "hwndOwner"), "hwndOwner");
            }
            if (null == version)
            {
                throw new ArgumentNullException("version");
            }
            if (requestTimeout < 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Argument {0} cannot be zero or negative.", "requestTimeout"), "requestTimeout");
            }
            if (readWriteTimeout < 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Argument {0} cannot be zero or negative.", "readWriteTimeout"), "readWriteTimeout");
            }
            _getUrl = getUrl;
            _postUrl = postUrl;
            _hwndOwnder = hwndOwner;
            _requestTimeout= requestTimeout;
            _readWriteTimeout = readWriteTimeout;
            _requestVersion = new System.Collections.Generic.KeyValuePair<string, Version>("VERSION", version);
            _request = new System.Collections.Generic.KeyValuePair<string, string>("REQUEST", value);
        }

        public WfsCommunicate WfsCommunicate
        {
            // Builds a new WfsCommunicate on every read, evaluating GetUrl and PostUrl each time.
            get { return new WfsCommunicate(GetUrl, PostUrl, _hwndOwnder, _requestTimeout,_readWriteTimeout); }
        }

        protected virtual string CleanUrl(string url)
        {
            // Clean the endpoint URL to ensure we can append the individual parameters.
            // This will be done cooperatively with consumers of our API.

            try
            {
                // new Uri needs an absolute address; otherwise it throws UriFormatException, which
                // is rethrown below as WfsRequestException.
                Uri wfsUri = new Uri(url);
                string query = wfsUri.Query;
                if (string.IsNullOrEmpty(query))
                {
                    url = url + "?"; // Add token for appending qeuery string paramaters
                }
                else
                {
                    // Trim the query string from the Url including the "?"
                    int indexOfQuery = url.IndexOf(query, StringComparison.Ordinal);
                    if (indexOfQuery >= 0)
                    {
                        url = url.Remove(indexOfQuery);
                    }

                    // Parse and remove the service related query issues
                    var parameters = System.Web.HttpUtility.ParseQueryString(query);
                    
                    // Matching names from the caller's query are dropped, so they are not sent a
                    // second time alongside this request's own pairs.
                    parameters.Remove("VERSION");
                    parameters.Remove("SERVICE");
                    parameters.Remove("REQUEST");

                    // The remaining parameters are written back as name=value pairs joined by &. A
                    // query of ?map=a&SERVICE=WFS leaves ?map=a, and a query holding only the
                    // three removed keys leaves a bare "?".
                    url = url + "?" + parameters;
                }
                return url;
            }
            catch (UriFormatException fe)
            {
                throw new WfsRequestException(fe.Message,fe);
            }
        }


        public abstract string GetUrl { get; }
        public abstract string PostUrl { get; }
         
        /// <summary>
        /// These hold the raw addresses from the constructor; the public GetUrl and PostUrl
        /// properties derive the URLs actually used.
        /// </summary>
        protected string _getUrl { get; set; }
        protected string _postUrl { get; set; }
       
    }

    public class WfsCapabilitiesRequest : WfsRequest
    {
        public WfsCapabilitiesRequest(string url, IntPtr hwndOwner, Version version, int requestTimeout,
                                      int readWriteTimeout)
            : this(url, url, hwndOwner, version, requestTimeout, readWriteTimeout)
        {
            
        }

        public WfsCapabilitiesRequest(string getUrl,string postUrl,IntPtr hwndOwner,Version version,int requestTimeout, int readWriteTimeout)
            : base("GetCapabilities", getUrl, postUrl, hwndOwner, version, requestTimeout,readWriteTimeout)
        {

        }

        public override string GetUrl
        {
            get {
                var url = CleanUrl(_getUrl);
                // When nothing is left of the query, CleanUrl's result ends in "?" and no joining
                // "&" is added. Otherwise "&" separates the kept parameters from VERSION.
                var splitter = '?' != url.Last() ? "&" : string.Empty;// Doesn't call with empty query string
            
                // The pairs go in the order VERSION, SERVICE, REQUEST, each rendered by
                // ToKeyValueString.
                return string.Format(CultureInfo.InvariantCulture,
                    "{0}{1}{2}&{3}&{4}", url,
                    splitter,
                    _requestVersion.ToKeyValueString(),
                    _service.ToKeyValueString(),
                    _request.ToKeyValueString());
            } 
        }

      
      
        public override string PostUrl
        {
            // GetCapabilities is offered only over GET here; the POST address given to the
            // constructor is kept but not returned.
            get { return null; }
        }
    }
}
