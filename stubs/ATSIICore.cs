// Stand-ins for the ATS II host's core library (ATSIICore): the settings folder named by ATSII_HOME, the job
// database in its Database.xml, the application type, and the job objects that the plug-in only hands on.
using System;
using System.Data;
using System.IO;
using ATSIICore.Data;
using GenericGUI;

namespace ATSIICore
{
    public class ApplicationTypeModel
    {
        public string ApplicationType { get; } = "ATSII";
    }

    public class BelreroApplicationLevel
    {
        public string ApplicationType { get; } = "Belrero";
    }

    public class ConfigurationSettings
    {
        public bool IsDensityOnly()
        {
            return false;
        }
    }

    public static class ConfigurationSettingsFactory
    {
        public static ConfigurationSettings GetConfigurationSettings(string applicationType)
        {
            return new ConfigurationSettings();
        }
    }

    public class FileLocationHelper
    {
        public FileLocationHelper(bool isBelreroApplication, string applicationType, bool isDensityOnly)
        {
        }

        public string GetFullPath(string fileName)
        {
            return Path.Combine(ATSIIAppsHelper.GetSettingsFolder(), fileName);
        }
    }

    public static class FileFinder
    {
        public static string GetReportStylesFullPath()
        {
            return Path.Combine(ATSIIAppsHelper.GetSettingsFolder(), "ReportStyles");
        }
    }

    public static class ATSIIAppsHelper
    {
        public static string GetSettingsFolder()
        {
            return Environment.GetEnvironmentVariable("ATSII_HOME") ?? Environment.CurrentDirectory;
        }

        /// <summary>
        /// Reads the job database; the columns that the queries compare are typed, the others are read as text.
        /// </summary>
        public static DataSet GetSqlConnection()
        {
            var database = new DataSet("Database");
            foreach (var table in new[] { "Job", "JobInformation", "Sample" })
            {
                database.Tables.Add(table).Columns.Add("JobId", typeof(int));
            }
            database.Tables["JobInformation"].Columns.Add("TopSide", typeof(bool));
            database.Tables["Sample"].Columns.Add("TopSide", typeof(bool));
            foreach (var column in new[] { "Value", "Target", "Tolerance" })
            {
                database.Tables["Sample"].Columns.Add(column, typeof(double));
            }
            database.ReadXml(Path.Combine(GetSettingsFolder(), "Database.xml"), XmlReadMode.InferSchema);
            return database;
        }

        public static DataRow[] SelectSide(DataTable table, int jobId, bool topSide)
        {
            return table.Select("JobId = " + jobId + " AND TopSide = " + topSide);
        }
    }
}

namespace ATSIICore.Targets
{
    public enum EStandardType
    {
        ISO,
        Other
    }
}

namespace ATSIICore.Data
{
    public class JobDataSource
    {
    }

    public class JobDataSourceFactory
    {
        public JobDataSource CreateJobDataSource()
        {
            return new JobDataSource();
        }
    }
}

namespace ATSIICore.Jobs
{
    public class JobLocker
    {
        public JobLocker(JobDataSource jobDataSource, ShowerWaitDialog showerWaitDialog)
        {
        }
    }
}
