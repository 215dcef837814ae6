/*
 * Reads and writes preference values in an XML file under a Preferences root, addressing each
 * value by a backslash-separated element path. The loaded document and root are state shared by
 * all methods. Callers can bracket several calls with StartRead/EndRead or StartWrite/EndWrite to
 * reuse one load. Otherwise ReadPref and WritePref load and release the file around each call.
 */
namespace TeltaTro.MelsaNex.Preferences
{
  using System;
  using System.IO;
  using System.Xml.Linq;

  public class XmlPrefReaderWriter
  {
    private const string ROOT_NAME = "Preferences";

    private string _prefFile;
    private XElement _root;
    private XDocument _document;

    public XmlPrefReaderWriter(string prefFile)
    {
      // An empty path is rejected with the same exception type as null.
      if ((prefFile == null) || (prefFile.Length == 0))
      {
        throw new ArgumentNullException();
      }
      this._prefFile = prefFile;
    }

    /// <summary>
    /// Returns false when the file is missing, lacks a Preferences root or fails to load; load
    /// errors are swallowed.
    /// </summary>
    public bool StartRead()
    {
      try
      {
        if (File.Exists(this._prefFile))
        {
          this._document = XDocument.Load(this._prefFile);
          this._root = this._document.Element(ROOT_NAME);
          if (this._root != null)
          {
            return true;
          }
        }
        if (this._document != null)
        {
          this._document = null;
        }
      }
      catch (Exception)
      {
      }
      return false;
    }

    public bool StartWrite()
    {
      // Here load errors propagate; a missing file or root is built in memory and is written to
      // disk only by EndWrite.
      if (File.Exists(this._prefFile))
      {
        this._document = XDocument.Load(this._prefFile);
        this._root = this._document.Element(ROOT_NAME);
        if (this._root == null)
        {
          this._document.Add(new XElement(ROOT_NAME));
          this._root = this._document.Element(ROOT_NAME);
        }
      }
      else
      {
        this._document = new XDocument(new XElement(ROOT_NAME));
        this._root = this._document.Element(ROOT_NAME);
      }
      return true;
    }

    public void EndRead()
    {
      this._document = null;
      this._root = null;
    }

    public void EndWrite()
    {
      this._document.Save(this._prefFile);
    }

    public string ReadPref(string elementPath)
    {
      string result = null;
      bool closeReader = false;
      try
      {
        if (this._document == null)
        {
          // When no document is loaded, one is opened just for this call and released at the end.
          this.StartRead();
          closeReader = true;
        }
      }
      catch (Exception)
      {
        return result;
      }

      // 'Map\Zoom' walks from Preferences to Map to Zoom; a missing step or an empty path gives
      // null.
      string[] pathSegments = elementPath.Split(new char[]
			{
				'\\'
			}, StringSplitOptions.RemoveEmptyEntries);
      if ((pathSegments.Length != 0) && (this._root != null))
      {
        XElement element = this._root;
        for (int i = 0; (i < pathSegments.Length) && (element != null); i++)
        {
          element = element.Element(pathSegments[i]);
        }

        if (element != null)
        {
          result = element.Value;
        }
      }

      if (closeReader)
      {
        this.EndRead();
      }

      return result;
    }

    public bool WritePref(string elementPath, object value)
    {
      bool result = false;
      bool closeResult = false;
      try
      {
        if (this._document == null)
        {
          this.StartWrite();
          closeResult = true;
        }
      }
      catch (Exception)
      {
        return result;
      }

      string[] pathSegments = elementPath.Split(new char[]
			{
				'\\'
			}, StringSplitOptions.RemoveEmptyEntries);
      if (pathSegments.Length != 0)
      {
        try
        {
          XElement element = this._root;
          int i = 0;
          // Missing intermediate elements are created first. SetElementValue then sets or adds the
          // last segment with the value's text, or removes that element when the value is null.
          for (; i < (pathSegments.Length - 1); i++)
          {
            XElement prev = element;
            if (element != null)
            {
              element = element.Element(pathSegments[i]);

              if (element == null)
              {
                prev.Add(new XElement(pathSegments[i]));
                element = prev.Element(pathSegments[i]);
              }
            }
          }
          element?.SetElementValue(pathSegments[i], value);
          result = true;
        }
        catch (Exception)
        {
        }
      }
      // A self-opened write is saved and then dropped, so the next call reloads from disk; save
      // errors are swallowed and do not change the returned value.
      if (closeResult)
      {
        try
        {
          this.EndWrite();
        }
        catch (Exception)
        {
        }
        this.EndRead();
      }
      return result;
    }
  }
}
