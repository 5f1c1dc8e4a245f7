// Stand-ins for the host's Report library (Report, Report.View): the helper that lays out a report document,
// the report options dialog and its shower, and the controller that runs a standards report.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ATSIICore;
using ATSIICore.Data;
using ATSIICore.Jobs;
using ATSIICore.Report;
using ATSIICore.Report.Data;
using ATSIICore.UI;
using AlraLio.Utility.Collections;
using AlraLio.Utility.IniFile;
using AlraLio.Utility.Reporting;
using GenericGUI;
using Report.View;

namespace Report
{
    public interface IReport
    {
        void Run(IWin32Window parent);

        string GetName();
    }

    public class ReportBuilderHelper
    {
        private readonly string reportName;
        private readonly DBJobInformationDataSource jobInformationDataSource;
        private readonly DBJobReportDataSource jobReportDataSource;
        private readonly IJobColorResultsAverager averager;
        private readonly IJobColorResultCalculator calculator;
        private readonly Dictionary<bool, XmlElement> sides = new Dictionary<bool, XmlElement>();
        private readonly Dictionary<bool, DataRow[]> samples = new Dictionary<bool, DataRow[]>();
        private readonly Dictionary<bool, Dictionary<string, double>> averages = new Dictionary<bool, Dictionary<string, double>>();
        private XmlDocument document;
        private int jobId;
        private Set attributes;

        public ReportBuilderHelper(string reportName, DBJobInformationDataSource jobInformationDataSource, DBJobReportDataSource jobReportDataSource, IJobColorResultsAverager averager, IJobColorResultCalculator calculator)
            : this(reportName, jobInformationDataSource, jobReportDataSource, averager, calculator, false, -1)
        {
        }

        /// <param name="standardId">The host's standard of the job, -1 for none; no standards table stands in here.</param>
        public ReportBuilderHelper(string reportName, DBJobInformationDataSource jobInformationDataSource, DBJobReportDataSource jobReportDataSource, IJobColorResultsAverager averager, IJobColorResultCalculator calculator, bool isISO, int standardId)
        {
            this.reportName = reportName;
            this.jobInformationDataSource = jobInformationDataSource;
            this.jobReportDataSource = jobReportDataSource;
            this.averager = averager;
            this.calculator = calculator;
            IsISO = isISO;
        }

        public bool IsISO { get; set; }

        public static string[] GetReportAttributeTypesFromLocalMachineConfiguration(INIFileFactory iniFileFactory)
        {
            var attributeTypes = iniFileFactory.CreateINIFile("LocalMachine.ini").ReadValue("Report", "Attributes");
            return attributeTypes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(type => type.Trim()).ToArray();
        }

        public void InitReport(int jobId, Set attributes)
        {
            this.jobId = jobId;
            this.attributes = attributes;
            document = new XmlDocument();
            sides.Clear();
        }

        public void CreateCommonElements()
        {
            var root = document.CreateElement("Report");
            root.SetAttribute("Name", reportName);
            root.SetAttribute("CreationTime", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
            root.SetAttribute("JobId", XmlConvert.ToString(jobId));
            document.AppendChild(root);
        }

        /// <summary>
        /// The samples here carry no colour bar layout, so there are no patches to map.
        /// </summary>
        public void CreateColorPatchMap()
        {
        }

        public void CreateFrontSheetInformation()
        {
            CreateSheetInformation(true);
        }

        public void CreateBackSheetInformation()
        {
            CreateSheetInformation(false);
        }

        public void CalculateJobStatistics()
        {
            foreach (var topSide in sides.Keys)
            {
                samples[topSide] = jobReportDataSource.ReadSamples(jobId, topSide);
                averages[topSide] = averager.AverageDeviations(samples[topSide]);
            }
        }

        public void CreateAllAttributeElements()
        {
            foreach (var side in sides)
            {
                foreach (var attribute in attributes)
                {
                    var deviations = samples[side.Key].Where(sample => attribute.Equals(sample["Attribute"])).Select(calculator.CalculateDeviation).ToList();
                    var element = AddElement(side.Value, "Attribute");
                    element.SetAttribute("Name", attribute);
                    element.SetAttribute("Count", XmlConvert.ToString(deviations.Count));
                    if (deviations.Count > 0)
                    {
                        element.SetAttribute("Mean", XmlConvert.ToString(averages[side.Key][attribute]));
                        element.SetAttribute("Min", XmlConvert.ToString(deviations.Min()));
                        element.SetAttribute("Max", XmlConvert.ToString(deviations.Max()));
                    }
                }
            }
        }

        public void CreateJobStatusElement()
        {
            foreach (var side in sides)
            {
                var status = AddElement(side.Value, "Status");
                var inTolerance = samples[side.Key].All(sample => Math.Abs(calculator.CalculateDeviation(sample)) <= (double)sample["Tolerance"]);
                status.SetAttribute("InTolerance", XmlConvert.ToString(inTolerance));
                if (IsISO)
                {
                    status.SetAttribute("Standard", "ISO 12647-2");
                }
            }
        }

        public XmlDocument GetXmlDocument()
        {
            return document;
        }

        private void CreateSheetInformation(bool topSide)
        {
            var row = jobInformationDataSource.ReadJobInformationRow(jobId, topSide);
            if (row == null)
            {
                return;
            }
            var side = AddElement(document.DocumentElement, topSide ? "TopSide" : "BottomSide");
            var information = AddElement(side, "Information");
            foreach (DataColumn column in row.Table.Columns)
            {
                information.SetAttribute(column.ColumnName, row[column].ToString());
            }
            sides[topSide] = side;
        }

        private static XmlElement AddElement(XmlNode parent, string name)
        {
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }
    }

    public class ReportOptionsModel
    {
        public Set Attributes { get; set; }
    }

    public class ReportOptionsDialogShower
    {
        private readonly string[] attributeTypes;
        private readonly ReportOptionsModel reportOptions;
        private readonly FrmReportOptions view;
        private readonly INIFile reportOptionsHandler;
        private readonly IWin32Window parent;

        public ReportOptionsDialogShower(string[] attributeTypes, ReportOptionsModel reportOptions, FrmReportOptions view, INIFile reportOptionsHandler, IWin32Window parent)
        {
            this.attributeTypes = attributeTypes;
            this.reportOptions = reportOptions;
            this.view = view;
            this.reportOptionsHandler = reportOptionsHandler;
            this.parent = parent;
        }

        /// <returns>The attributes chosen, kept for the next time; null when the dialog is cancelled.</returns>
        public Set Show()
        {
            view.SetAttributeTypes(attributeTypes, reportOptionsHandler.ReadValue("Report", "Attributes").Split(','));
            if (view.ShowDialog(parent) != DialogResult.OK)
            {
                return null;
            }
            reportOptions.Attributes = view.GetCheckedAttributeTypes();
            reportOptionsHandler.WriteValue("Report", "Attributes", string.Join(",", reportOptions.Attributes));
            return reportOptions.Attributes;
        }
    }

    /// <summary>
    /// Runs a standards report: the job chooser, the report options, then the report written by the generator.
    /// The job data source, the ini and data source factories, the wait dialog and the job locker are only held.
    /// </summary>
    public class StandardsReportController
    {
        private readonly FrmJobChooserView jobChooserView;
        private readonly string reportStylesPath;
        private readonly ReportGenerator reportGenerator;
        private readonly IReportBuilder reportBuilder;
        private readonly ReportOptionsDialogShower reportOptionsDialogShower;
        private readonly IWin32Window owner;

        public StandardsReportController(FrmJobChooserView jobChooserView, JobDataSource jobDataSource, string reportStylesPath, ReportGenerator reportGenerator, INIFileFactory iniFileFactory, ReportDataSourceFactory reportDataSourceFactory, IReportBuilder reportBuilder, string[] reportAttributeTypes, ReportOptionsDialogShower reportOptionsDialogShower, IWin32Window owner, ShowerWaitDialog showerWaitDialog, JobLocker jobLocker)
        {
            this.jobChooserView = jobChooserView;
            this.reportStylesPath = reportStylesPath;
            this.reportGenerator = reportGenerator;
            this.reportBuilder = reportBuilder;
            this.reportOptionsDialogShower = reportOptionsDialogShower;
            this.owner = owner;
        }

        public void Run()
        {
            if (jobChooserView.ShowDialog(owner) != DialogResult.OK || jobChooserView.SelectedJobId == null)
            {
                return;
            }
            var attributes = reportOptionsDialogShower.Show();
            if (attributes == null)
            {
                return;
            }
            var fileName = reportGenerator.GetReportFileName(reportStylesPath);
            reportBuilder.PrepareForReport(fileName);
            reportGenerator.Generate(reportBuilder.GenerateReport(jobChooserView.SelectedJobId.Value, attributes), fileName);
        }
    }
}

namespace Report.View
{
    public class FrmReportOptions : DialogForm
    {
        private readonly CheckedListBox attributeList = new CheckedListBox { CheckOnClick = true };

        public FrmReportOptions() : base("Report options")
        {
            AddContent(attributeList);
        }

        public void SetAttributeTypes(string[] attributeTypes, string[] checkedTypes)
        {
            attributeList.Items.Clear();
            foreach (var attributeType in attributeTypes)
            {
                attributeList.Items.Add(attributeType, checkedTypes.Contains(attributeType));
            }
        }

        public Set GetCheckedAttributeTypes()
        {
            var attributes = new Set();
            attributes.UnionWith(attributeList.CheckedItems.Cast<string>());
            return attributes;
        }
    }
}
