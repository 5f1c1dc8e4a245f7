/*
 * Builds the XML for the ISO report of one job by passing each step to a ReportBuilderHelper it
 * receives from outside. GenerateReport first initializes the helper for the job and attribute
 * set, then marks it as ISO, and then adds the report sections in a fixed order. It returns the
 * helper's document.
 */
using System.Xml;
using Report;
using ATSIICore;
using ATSIICore.Report;
using AlraLio.Utility.Collections;

namespace ISOReport
{
    public class ISOReportBuilder : IReportBuilder
    {
        private readonly IJobColorResultCalculator calculator;
        private readonly IJobColorResultsAverager averager;
        private readonly ReportBuilderHelper helper;
        private readonly DBJobInformationDataSource jobInformationDataSource;


        public ISOReportBuilder(IJobColorResultCalculator calculator, IJobColorResultsAverager averager, ReportBuilderHelper helper, DBJobInformationDataSource jobInformationDataSource)
        {
            this.calculator = calculator;
            this.averager = averager;
            this.helper = helper;
            this.jobInformationDataSource = jobInformationDataSource;
        }

        public XmlDocument GenerateReport(int jobId, Set attributes)
        {
            helper.InitReport(jobId, attributes);
            // The ISO flag is set after InitReport and before any element is created.
            helper.IsISO = true;
            helper.CreateCommonElements();
            helper.CreateColorPatchMap();
            helper.CreateFrontSheetInformation();
            helper.CreateBackSheetInformation();
            // Statistics are computed after the patch map and sheet information and before the
            // attribute and status elements.
            helper.CalculateJobStatistics();
            helper.CreateAllAttributeElements();
            helper.CreateJobStatusElement();
            return helper.GetXmlDocument();
        }

        /// <summary>
        /// For this builder the call does nothing and the file name is ignored.
        /// </summary>
        public void PrepareForReport(string filename)
        {
        }
    }
}
