/*
 * Assembles an IsoReportBuilder for one report. The constructor keeps the calculator and averager
 * and creates one resource bundle, which every builder from this factory shares.
 * CreateReportBuilder wires these, with the given XML document and data sources, into a
 * ReportBuilderHelper. It then builds a ReportBuilderCommon with new utility objects, and the
 * returned builder delegates its work to that object.
 */
using ATSIICore.Report;
using System.Xml;
using XRite.Utility;
using XRite.IO;
using ATSIICore;
using ISOReport;


namespace ISOReport 
{
    public class IsoReportBuilderFactory : IReportBuilderFactory
    {
        private readonly IJobColorResultsAverager averager;
        private readonly IJobColorResultCalculator calculator;
        private readonly ResourceBundleISOReport resources;
        
        public IsoReportBuilderFactory(IJobColorResultCalculator calculator, IJobColorResultsAverager averager)
        {
            this.calculator = calculator;
            this.averager = averager;
            resources = new ResourceBundleISOReport();
        }

        public IReportBuilder CreateReportBuilder(string reportFilename, DBJobInformationDataSource jobInformationDataSource, IDBJobReportDataSource jobReportDataSource, XmlDocument xmlDocument)
        {
            Report.ReportBuilderHelper builderHelper =
                new Report.ReportBuilderHelper(xmlDocument, resources, jobReportDataSource, averager, calculator);

            var fileUtility = new FileUtility();
            var xmlHelper = new XmlHelper();
            var systemHelper = new SystemHelper();
            var reportDataManager = new Report.ReportDataManager();
            var reportStructureBuilder = new Report.ReportStructureBuilder(fileUtility);

            // The same xmlDocument, resources and fileUtility instances go to both the helper
            // chain and the common builder, and the final argument passes the literal "ISOReport"
            // name.
            Report.ReportBuilderCommon builderCommon = new Report.ReportBuilderCommon(
                builderHelper, reportStructureBuilder, xmlHelper, jobInformationDataSource, reportDataManager, xmlDocument, resources, fileUtility, systemHelper, "ISOReport");

            return new IsoReportBuilder(builderCommon);
        }
        
        public string ReportPrefix
        {
            get
            {
                // This factory always reports an empty prefix.
                return string.Empty;
            }
        }

    }

}
