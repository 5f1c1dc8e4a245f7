/*
 * Tests ISOReportBuilder with Rhino Mocks. Setup builds mocks of the data sources, the calculator,
 * the averager and the builder helper. Each test records its expectations and then runs the target
 * inside ReplayAndVerify. The target receives the same mock instances that the helper mock was
 * built from.
 */
using ATSIICore;
using ATSIICore.Report;
using NUnit.Framework;
using Rhino.Mocks;
using Report;
using AlraLio.Utility.Collections;
using AlraLio.Utility.Rhino;

namespace ISOReport
{
    [TestFixture]
    public class TestIsoReportBuilder : MockTestClass
    {
        private DBJobInformationDataSource jobInformationDataSource;
        private ReportBuilderHelper helper;
        private ISOReportBuilder target;

        protected override void SetupImpl()
        {
            var databaseJobReportDataSource = Mocks.CreateMock<DBJobReportDataSource>();
            var averager = Mocks.CreateMock<JobColorResultsAverager>();
            var calculator = Mocks.CreateMock<JobColorResultCalculator>();

            jobInformationDataSource = Mocks.CreateMock<DBJobInformationDataSource>();
            // The helper mock is built with constructor arguments that share the information
            // source, averager and calculator mocks given to the target.
            helper = Mocks.CreateMock<ReportBuilderHelper>("ReportName", jobInformationDataSource, databaseJobReportDataSource, averager, calculator);
            target = new ISOReportBuilder(calculator, averager, helper, jobInformationDataSource);
        }

        [Test]
        public void test_GenerateReport()
        {
            var attributes = new Set();
            // Job 88 is expected to have its information row read twice, once with true and once
            // with false, and both reads return null.
            Expect.Call(jobInformationDataSource.ReadJobInformationRow(88, true)).Return(null);
            Expect.Call(jobInformationDataSource.ReadJobInformationRow(88, false)).Return(null);
            ReplayAndVerify(() =>
                {
                    target.GenerateReport(88, attributes);
                    // GetXmlDocument is called again on the helper inside the replay block, after
                    // GenerateReport.
                    helper.GetXmlDocument();
                }
                );
        }

        [Test]
        public void test_PrepareForReport()
        {
            // No expectations are recorded here, so any call that PrepareForReport makes on a mock
            // fails the test.
            ReplayAndVerify(() => target.PrepareForReport("filename"));
        }
    }
}
