// Stand-ins for the host's report data (ATSIICore, ATSIICore.Report, ATSIICore.Report.Data): the job
// information and samples read from the job database, and the deviations from target and their averages.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using AlraLio.Utility.Collections;

namespace ATSIICore
{
    public interface IJobColorResultCalculator
    {
        double CalculateDeviation(DataRow sample);
    }

    public class JobColorResultCalculator : IJobColorResultCalculator
    {
        public virtual double CalculateDeviation(DataRow sample)
        {
            return (double)sample["Value"] - (double)sample["Target"];
        }
    }

    public interface IJobColorResultsAverager
    {
        Dictionary<string, double> AverageDeviations(DataRow[] samples);
    }

    public class JobColorResultsAverager : IJobColorResultsAverager
    {
        private readonly IJobColorResultCalculator calculator;

        protected JobColorResultsAverager()
        {
        }

        public JobColorResultsAverager(IJobColorResultCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Averages the samples' deviations from target per attribute.
        /// </summary>
        public virtual Dictionary<string, double> AverageDeviations(DataRow[] samples)
        {
            return samples.GroupBy(sample => (string)sample["Attribute"])
                .ToDictionary(attribute => attribute.Key, attribute => attribute.Average(sample => calculator.CalculateDeviation(sample)));
        }
    }
}

namespace ATSIICore.Report
{
    public interface IReportBuilder
    {
        XmlDocument GenerateReport(int jobId, Set attributes);

        void PrepareForReport(string filename);
    }

    public class DBJobInformationDataSource
    {
        private readonly DataSet database;

        protected DBJobInformationDataSource()
        {
        }

        public DBJobInformationDataSource(DataSet database)
        {
            this.database = database;
        }

        /// <returns>The side's row of JobInformation, null when the job has none for that side.</returns>
        public virtual DataRow ReadJobInformationRow(int jobId, bool topSide)
        {
            return ATSIIAppsHelper.SelectSide(database.Tables["JobInformation"], jobId, topSide).FirstOrDefault();
        }
    }

    public class DBJobReportDataSource
    {
        private readonly DataSet database;

        protected DBJobReportDataSource()
        {
        }

        public DBJobReportDataSource(DataSet database)
        {
            this.database = database;
        }

        public virtual DataRow[] ReadSamples(int jobId, bool topSide)
        {
            return ATSIIAppsHelper.SelectSide(database.Tables["Sample"], jobId, topSide);
        }
    }
}

namespace ATSIICore.Report.Data
{
    public class ReportDataSourceFactory
    {
        public DBJobReportDataSource CreateJobReportDataSource()
        {
            return new DBJobReportDataSource(ATSIIAppsHelper.GetSqlConnection());
        }
    }
}
