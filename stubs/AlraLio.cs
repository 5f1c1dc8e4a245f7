// Stand-ins for the maker's AlraLio utilities: resource bundles over a ResourceManager, the set of chosen
// attributes, INI files (through the ini-parser package), the report generator, and the application check.
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Xml;
using ATSIICore;
using IniParser;
using IniParser.Model;

namespace AlraLio.Localization
{
    public interface IResourceBundle
    {
        string GetTranslatedString(string key);

        bool KeyExists(string key);
    }

    public abstract class ResourceBundle
    {
        private readonly ResourceManager resourceManager;

        protected ResourceBundle()
        {
            resourceManager = new ResourceManager(GetResXStringLocation(), GetType().Assembly);
        }

        protected abstract string GetResXStringLocation();

        public string GetString(string key)
        {
            return resourceManager.GetString(key);
        }

        public bool KeyExists(string key)
        {
            return GetString(key) != null;
        }
    }
}

namespace AlraLio.Utility.Collections
{
    public class Set : HashSet<string>
    {
    }
}

namespace AlraLio.Utility.IniFile
{
    public class INIFile
    {
        private readonly string path;
        private readonly FileIniDataParser parser = new FileIniDataParser();

        public INIFile(string path)
        {
            this.path = path;
        }

        public string ReadValue(string section, string key)
        {
            return (File.Exists(path) ? parser.ReadFile(path)[section][key] : null) ?? string.Empty;
        }

        public void WriteValue(string section, string key, string value)
        {
            var data = File.Exists(path) ? parser.ReadFile(path) : new IniData();
            data[section][key] = value;
            parser.WriteFile(path, data);
        }
    }

    public class INIFileFactory
    {
        private readonly FileLocationHelper fileLocationHelper;

        public INIFileFactory(FileLocationHelper fileLocationHelper)
        {
            this.fileLocationHelper = fileLocationHelper;
        }

        public INIFile CreateINIFile(string fileName)
        {
            return new INIFile(fileLocationHelper.GetFullPath(fileName));
        }
    }
}

namespace AlraLio.Utility.Reporting
{
    public class ReportGenerator
    {
        private readonly string reportName;

        public ReportGenerator(string reportName)
        {
            this.reportName = reportName;
        }

        public string GetReportFileName(string folder)
        {
            return Path.Combine(folder, reportName + ".xml");
        }

        public void Generate(XmlDocument report, string fileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            report.Save(fileName);
        }
    }
}

namespace AlraLio.Utility
{
    public class AUIUtility
    {
        private readonly BelreroApplicationLevel belreroApplicationLevel;
        private readonly string applicationType;

        public AUIUtility(BelreroApplicationLevel belreroApplicationLevel, string applicationType)
        {
            this.belreroApplicationLevel = belreroApplicationLevel;
            this.applicationType = applicationType;
        }

        public bool IsBelreroApplication()
        {
            return applicationType == belreroApplicationLevel.ApplicationType;
        }
    }
}
