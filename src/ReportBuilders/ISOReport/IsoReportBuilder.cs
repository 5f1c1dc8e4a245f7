/*
 * Builds the ISO report's XML through a shared common builder: it generates the base report, then
 * adds a side header with color sections for the true side and again for the false side.
 * PrepareForReport builds the image folder and saves the embedded logo into it.
 */
using ATSIICore.Report;
using ATSIICore;
using Report;
using XRite.Collections;
using System.Xml;
using ISOReport;
using System.CodeDom;

namespace ISOReport
{
    class IsoReportBuilder : IReportBuilder
    {
        private readonly IReportBuilderCommon common;


        public IsoReportBuilder(IReportBuilderCommon common)
        {
            this.common = common;
        }

        #region IReportBuilder Members

        public System.Xml.XmlElement GenerateReport(int jobId, XRite.Collections.Set attributes)
        {
            var roots = common.GenerateReport(jobId, attributes);

            var rootSide = common.AddSideHeader(true, roots);
            common.AddColorSections(true, rootSide, jobId, attributes, null);

            // rootSide is reassigned so the second pass adds its color sections under the
            // false-side header rather than the first.
            rootSide = common.AddSideHeader(false, roots);
            common.AddColorSections(false, rootSide, jobId, attributes, null);

            return roots;
        }

        public void PrepareForReport(string filename)
        {
            common.BuildImageFolder(filename);
            common.SaveIconFromResources(filename, GetType().Module.Assembly, "ISOReport.ISOLogo.JPG");
        }

        #endregion
    }
}
