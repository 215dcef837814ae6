/*
 * Reads WFS capabilities from a server and turns GML GetFeature response files into feature
 * collections. GetCapabilities sends a version 1.1.0 request through WfsCapabilitiesRequest into a
 * temporary file and parses it with WfsCapabilitiesReader. GetFeature checks its arguments, then
 * builds a WfsReader by reflection and lets it read the GML file. The two CreateGetRequest
 * overloads build the query-string fragment of a GetFeature request from type names, feature ids,
 * property names, output format and feature limit.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using TeltaTro.MelsaNex.MiGeometry;
using TeltaTro.MelsaNex.micm;

namespace TeltaTro.MelsaNex.MiWFS
{
    public class MiWfsClient
    {
        /// <summary>
        /// With a private constructor and only static members, the class is never instantiated.
        /// </summary>
        private MiWfsClient()
        {
        }

        /// <summary>
        /// Sends a GetCapabilities request (version 1.1.0) to url and reads the server's answer.
        /// The owner window is this process's handle; the timeouts are those HttpWebRequest uses by
        /// default.
        /// </summary>
        public static IWfsCapabilities GetCapabilities(String url)
        {
            var request = new WfsCapabilitiesRequest(url, Process.GetCurrentProcess().Handle, new Version(1, 1, 0), 100000, 300000);
            // GetTempFileName creates an empty file on disk; the server's response is written into
            // it.
            string responseFile = Path.GetTempFileName();
            try
            {
                request.WfsCommunicate.Get(responseFile);
                // The reader parses the whole file into memory in its constructor, so the returned
                // object no longer needs the file.
                return new WfsCapabilitiesReader(responseFile);
            }
            finally
            {
                // Runs on success and on failure, so no temporary file is left behind either way.
                File.Delete(responseFile);
            }
        }

        public static IFeatureCollection GetFeature(string gmlFileName, string featureType, Columns columns, string columnNamespaceUrl, CoordSys coordSys)
        {
            return HandleGetFeatureResponse(gmlFileName, featureType, columns, columnNamespaceUrl, coordSys);
        }

        /// <summary>
        /// Empty strings are rejected like null, both with ArgumentNullException;
        /// columnNamespaceUrl and coordSys are passed on unchecked.
        /// </summary>
        private static IFeatureCollection HandleGetFeatureResponse(string gmlFileName, string featureType, Columns columns, string columnNamespaceUrl, CoordSys coordSys)
        {
            if (String.IsNullOrEmpty(gmlFileName)) 
                throw new ArgumentNullException("gmlFileName");
             
            if (String.IsNullOrEmpty(featureType))
                throw new ArgumentNullException("featureType");
            
            if (columns == null) 
                throw new ArgumentNullException("columns");                  


            return ReadGetFeature(gmlFileName, featureType, columns, columnNamespaceUrl, coordSys);
        }

        private static IFeatureCollection ReadGetFeature(string gmlFileName, string featureType, Columns columns, string columnNamespaceUrl, CoordSys coordSys)
        {
            // Type.GetType with a bare name searches this assembly and the core library; when it
            // returns null, WfsReader itself is used.
            Type wfsReaderType = Type.GetType("TeltaTro.MelsaNex.MiWFS.WfsReader") ?? typeof(WfsReader);
            // The type needs a public parameterless constructor; without one an ArgumentException
            // is thrown before any file is opened.
            ConstructorInfo constructorInfo = wfsReaderType.GetConstructor(Type.EmptyTypes);

            if (constructorInfo == null)
                throw new ArgumentException("constructorInfo");
            
            WfsReader wfsReader = (WfsReader)constructorInfo.Invoke(null);
            
            if(wfsReader == null)
                throw new ArgumentException("wfsReader");
            
            return wfsReader.ReadGetFeature(gmlFileName, featureType, columns, columnNamespaceUrl, coordSys);
        }

        /// <summary>
        /// Example: typeNames ["a:Roads"], featureIds null, propertyNames null, outputFormat null,
        /// maxFeatures 50 gives "&amp;TYPENAME=a:Roads&amp;OUTPUTFORMAT=text/xml;
        /// subtype=gml/3.1.1&amp;MAXFEATURES=50"; a maxFeatures of 0 or below leaves MAXFEATURES
        /// out.
        /// </summary>
        private static string CreateGetRequest(IList typeNames, IList propertyNames, string outputFormat, int maxFeatures, IList featureIds)
        {
            string requestName = CreateGetRequest(typeNames, featureIds, propertyNames);

            if (null == outputFormat)
                outputFormat = "text/xml; subtype=gml/3.1.1";
            requestName += "&OUTPUTFORMAT=" + outputFormat;

            if (0 < maxFeatures)
                requestName += "&MAXFEATURES=" + XmlConvert.ToString(maxFeatures);

            return requestName;
        }

        private static string CreateGetRequest(IList typeNames, IList featureIds, IList propertyNames)
        {
            if (null == typeNames && null == featureIds)
            {
                throw new ArgumentException("TeltaTro.MelsaNex.MiWFS.MiWFSClient.CreateGetRequest.BothMissing");
            }

            // The request is refused when both lists are missing, or both present and empty; one
            // null list with the other empty gets past both checks.
            if (typeNames != null && 0 == typeNames.Count && featureIds != null && 0 == featureIds.Count)
            {
                throw new ArgumentException("TeltaTro.MelsaNex.MiWFS.MiWFSClient.CreateGetRequest.BothMissing");
            }

            // Either the same number of type codes or a single name must be given.
            int n = 0;
            if (typeNames != null)
                n += typeNames.Count;

            if (featureIds != null)
                n += featureIds.Count;

            // Zero or one property name is always accepted; more than one must match n. Example:
            // two type names and one feature id give n = 3, so two property names throw and three
            // pass.
            if (null != propertyNames && 1 < propertyNames.Count && propertyNames.Count != n)
            {
                throw new ArgumentException("TeltaTro.MelsaNex.MiWFS.MiWFSClient.CreateGetRequest.UnEqualCount");
            }

            var stb = new StringBuilder();

            if (null != typeNames)
            {
                stb.Append("&TYPENAME=");
                foreach (string typeName in typeNames)
                {
                    stb.Append(typeName);
                    stb.Append(',');
                }
                // Drops the comma the loop leaves after the last name.
                stb.Remove(stb.Length - 1, 1);
            }

            if (null != featureIds && 0 < featureIds.Count)
            {
                stb.Append("&FEATUREID=");
                foreach (string featureId in featureIds)
                {
                    stb.Append(featureId);
                    stb.Append(',');
                }
                stb.Remove(stb.Length - 1, 1);
            }

            if (null != propertyNames)
            {
                stb.Append("&PROPERTYNAME=");
                // A single property name is appended bare; several are each wrapped in
                // parentheses, so ["x","y"] becomes "(x)(y)".
                if (1 == propertyNames.Count)
                {
                    stb.Append(propertyNames[0]);
                }
                else
                {
                    foreach (string property in propertyNames)
                    {
                        stb.Append('(');
                        stb.Append(property);
                        stb.Append(')');
                    }
                }
            }


            return stb.ToString();
        }
    }
}
