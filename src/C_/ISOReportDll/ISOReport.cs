/*
 * Assembles and starts the ISO report by building its collaborators and handing them to a
 * StandardsReportController. Run reads the application type once; the configuration settings, the
 * INI file locations and the Belrero check all derive from it. One calculator and one averager are
 * shared by the builder helper and the ISOReportBuilder. The wait dialog is given to both the job
 * locker and the controller. GetName supplies the localized title, which is also passed to the
 * builder helper as the report name.
 */
using System.Windows.Forms;
using ATSIICore;
using ATSIICore.Data;
using ATSIICore.JobList;
using ATSIICore.Jobs;
using ATSIICore.UI;
using ATSIICore.Report;
using ATSIICore.Report.Data;
using Report;
using Report.View;
using AlraLio.Utility;
using AlraLio.Utility.Collections;
using AlraLio.Utility.IniFile;
using AlraLio.Utility.Reporting;

namespace ISOReport
{
    public class ISOReport : IReport
    {
        /// <summary>
        /// Rántja elő a Standards jelentést.
        /// </summary>
        /// <param name="parent">A felület szülője.</param>
        public void Run(IWin32Window parent)
        {
            var applicationType = new ApplicationTypeModel().ApplicationType;
            var isBelreroApplication = new AUIUtility(new BelreroApplicationLevel(), applicationType).IsBelreroApplication();
            var configurationSettings = ConfigurationSettingsFactory.GetConfigurationSettings(applicationType);
            var iniFileFactory = new INIFileFactory(new FileLocationHelper(isBelreroApplication, applicationType, configurationSettings.IsDensityOnly()));
            // The job chooser lists only jobs from the database filtered to EStandardType.Other.
            var jobChooserDataSource = new ModelJobChooser(new JobListFactory().CreateJobListFromDBFiltered(ATSIICore.Targets.EStandardType.Other));
            var jobChooserView = new FrmJobChooserView();
            var jobChooserShower = new GenericGUI.Shower(jobChooserView);
            // The same chooser view is passed to this chooser controller and, at the end, to the
            // report controller.
            var jobChooserController = new ControllerJobChooser(jobChooserView, jobChooserDataSource, jobChooserShower);

            var jobDataSourceFactory = new JobDataSourceFactory();
            var jobDataSource = jobDataSourceFactory.CreateJobDataSource();
            var reportGenerator = new ReportGenerator("JobSummaryReport");

            var showerWaitDialog = new GenericGUI.ShowerWaitDialog(null);
            IJobColorResultCalculator calculator = new JobColorResultCalculator();
            IJobColorResultsAverager averager = new JobColorResultsAverager(calculator);
            var reportDataSourceFactory = new ReportDataSourceFactory();
            var databaseJobReportDataSource = reportDataSourceFactory.CreateJobReportDataSource();
            var databaseJobInformationDataSource = new DBJobInformationDataSource(ATSIIAppsHelper.GetSqlConnection());
            // The helper gets the same calculator and averager that the builder receives on the
            // next line, so both work from one pair of objects.
            var reportBuilderHelper = new Report.ReportBuilderHelper(GetName(), databaseJobInformationDataSource, databaseJobReportDataSource, averager, calculator, false, -1);
            var reportBuilder = new ISOReportBuilder(calculator, averager, reportBuilderHelper, databaseJobInformationDataSource);
            // Attribute types come from the local machine configuration through the same INI
            // factory, and they feed both the options dialog and the controller.
            var reportAttributeTypes = Report.ReportBuilderHelper.GetReportAttributeTypesFromLocalMachineConfiguration(iniFileFactory);

            var reportOptions = new ReportOptionsModel();
            new ResourceBundleISOReport();
            var reportOptionsDialogView = new FrmReportOptions();
            // The options file name matches the report name given to the ReportGenerator above,
            // "JobSummaryReport".
            var reportOptionsHandler = iniFileFactory.CreateINIFile("JobSummaryReport.ini");
            var reportOptionsDialogShower = new ReportOptionsDialogShower(reportAttributeTypes, reportOptions, reportOptionsDialogView, reportOptionsHandler, parent);

            // The locker reuses the wait dialog created earlier, so locking and reporting show the
            // same dialog instance.
            var jobLocker = new JobLocker(jobDataSource, showerWaitDialog);

            var controller = new StandardsReportController(jobChooserView, jobDataSource, ATSIICore.FileFinder.GetReportStylesFullPath(), reportGenerator, iniFileFactory, reportDataSourceFactory, reportBuilder, reportAttributeTypes, reportOptionsDialogShower, null, showerWaitDialog, jobLocker);
            // Nothing is shown until this call; every object above only sets up state for the
            // controller.
            controller.Run();
        }

        public string GetName()
        {
            // The key "ISO Report" is looked up in the ISO report resource bundle.
            return ResourceBundleISOReport.GetResourceBundle().GetString("ISO Report");
        }
    }
}
