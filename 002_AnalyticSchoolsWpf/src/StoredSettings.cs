/*
 * Stores string settings as key/value pairs in an XML file under the Analytic folder in
 * application data, as a "settings" root holding "item" elements with key and value attributes.
 * Every GetValue and SetValue reloads the file from disk, and SetValue writes it back at once, so
 * no document is cached between calls. A file that is missing, cannot be parsed or has the wrong
 * root is replaced on disk by a new empty settings document.
 */
using System.Diagnostics;
using System.IO;
using System.Xml;
using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;
public class StoredSettings: ISettings
{
    public bool IsCommonAppData { get; set; }

    private string DirectoryPath
    {
        get
        {
            // Chooses the machine-wide or the per-user folder. Changing IsCommonAppData after
            // construction switches which file later calls use.
            var appDataDirectory = IsCommonAppData
                ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            return appDataDirectory + "\\Analytic";
        }
    }

    private string FilePath => DirectoryPath + "\\" + FileName;
    public string FileName { get; set; } = "app.settings.xml";

    public StoredSettings(string filename)
    {
        // The given name replaces the default, with ".xml" appended: "app" becomes "app.xml".
        FileName = filename + ".xml";
    }

    private XmlDocument? GetDocument()
    {
        try
        {
            if (!Directory.Exists(DirectoryPath))
                Directory.CreateDirectory(DirectoryPath);
        }
        catch (Exception)
        {
            // If the directory cannot be created, a null document makes GetValue return the
            // default and SetValue return false.
            return null;
        }

        var document = new XmlDocument();
        try
        {
            document.Load(FilePath);
        }
        catch (FileNotFoundException)
        {
            // A missing or unparseable file is replaced with an empty settings document, which
            // also overwrites the bad file on disk.
            document = CreateNewDocument();
        }
        catch (DirectoryNotFoundException)
        {
            document = CreateNewDocument();
        }
        catch (XmlException)
        {
            document = CreateNewDocument();
        }

        return document;
    }

    private XmlDocument CreateNewDocument()
    {
        var document = new XmlDocument();
        var declarationNode = document.CreateXmlDeclaration("1.0", "UTF-8", null);
        // DocumentElement is still null here, so the declaration is simply added to the empty
        // document.
        document.InsertBefore(declarationNode, document.DocumentElement!);
        var settings = document.CreateElement("settings");
        document.AppendChild(settings);
        // The new document is saved at once; a failed save is only traced, and the document is
        // still returned.
        SaveDocument(document);

        return document;
    }

    private bool SaveDocument(XmlDocument document)
    {
        try
        {
            document.Save(FilePath);
        }
        catch (Exception ex)
        {
            Trace.WriteLine("Exception: " + ex.Message);
            return false;
        }
        return true;
    }

    public string GetValue(string key, string defaultValue = "")
    {
        var document = GetDocument();
        if (document?.DocumentElement is null)
            return defaultValue;

        // A file whose root is not "settings" is discarded and replaced with an empty one, so all
        // its contents are lost.
        if (document.DocumentElement.Name != "settings")
            document = CreateNewDocument();

        var root = document.SelectSingleNode("settings");
        // These two checks return an empty string instead of defaultValue.
        if (root is null)
            return string.Empty;

        var items = root.SelectNodes("item");
        if (items is null)
            return string.Empty;

        foreach (XmlElement element in items)
        {
            // The first item whose key matches wins; an item without a value attribute yields the
            // default.
            if (element.Attributes["key"]?.Value.EqualsNoCase(key) is true)
                return element.Attributes["value"]?.Value ?? defaultValue;
        }

        return defaultValue;
    }

    public bool SetValue(string key, string value)
    {
        var document = GetDocument();
        if (document?.DocumentElement is null)
            return false;

        if (document.DocumentElement.Name != "settings")
            document = CreateNewDocument();

        var root = document.SelectSingleNode("settings");
        if (root is null)
            throw new InvalidOperationException("settings node not found");

        var keyFound = false;

        var items = root.SelectNodes("item");
        if (items is not null)
        {
            foreach (XmlElement element in items)
            {
                if (element.Attributes["key"]?.Value.EqualsNoCase(key) is true)
                {
                    keyFound = true;
                    // Only the first matching item is updated; when no item matches, a new item is
                    // appended to the root.
                    element.SetAttribute("value", value);
                    break;
                }
            }
        }

        if (!keyFound)
        {
            var element = document.CreateElement("item");
            element.SetAttribute("key", key);
            element.SetAttribute("value", value);
            root.AppendChild(element);
        }

        // The result reports only whether the file could be written.
        return SaveDocument(document);
    }
}
