/*
 * Runs the ISO report plug-in end to end against a throwaway settings folder, with no user needed.
 * SetUp writes an attribute list and a small job database there and points ATSII_HOME at it.
 * TearDown deletes the folder, so each test starts with no saved report or options. RunReport
 * answers the job chooser and the report options from Application.Idle while Run waits in them.
 * The tests then read the XML report, or check that none was written after a cancel or an empty
 * choice.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AlraLio.Localization;
using NUnit.Framework;

namespace ISOReport
{
    [TestFixture]
    public class TestISOReport
    {
        private string settingsFolder;
        private string reportFile;

        [SetUp]
        public void SetUp()
        {
            // A fresh random folder per test keeps runs apart, and the report and the saved
            // options are written into it.
            settingsFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            reportFile = Path.Combine(settingsFolder, "ReportStyles", "JobSummaryReport.xml");
            Directory.CreateDirectory(settingsFolder);
            Environment.SetEnvironmentVariable("ATSII_HOME", settingsFolder);
            File.WriteAllText(Path.Combine(settingsFolder, "LocalMachine.ini"), "[Report]\nAttributes=Density,Dot Gain\n");
            // Job 2 has information for the top side only and top-side samples for both
            // attributes. Its bottom-side sample and job 1's far-off Density sample must stay out
            // of the report on job 2.
            File.WriteAllText(Path.Combine(settingsFolder, "Database.xml"), "<Database>"
                + "<Job><JobId>1</JobId><JobName>Job A</JobName><StandardType>Other</StandardType></Job>"
                + "<Job><JobId>2</JobId><JobName>Job B</JobName><StandardType>Other</StandardType></Job>"
                + "<JobInformation><JobId>1</JobId><TopSide>true</TopSide><PressName>Press A</PressName></JobInformation>"
                + "<JobInformation><JobId>2</JobId><TopSide>true</TopSide><PressName>Press B</PressName></JobInformation>"
                + Sample(2, true, "Density", 1.5, 1.25, 0.3) + Sample(2, true, "Density", 1.75, 1.25, 0.3)
                + Sample(2, true, "Dot Gain", 20, 18, 3) + Sample(2, false, "Density", 1, 1, 0.1)
                + Sample(1, true, "Density", 9, 1, 0.1) + "</Database>");
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(settingsFolder, true);
        }

        [Test]
        public void test_GetName_and_strings()
        {
            var strings = (IResourceBundle)ResourceBundleISOReport.GetResourceBundle();
            Assert.AreEqual("ISO Report", new ISOReport().GetName());
            Assert.AreEqual("ISOLogo.JPG", strings.GetTranslatedString("logoFile"));
            Assert.IsTrue(strings.KeyExists("Top Sheet Side Information"));
            Assert.IsFalse(strings.KeyExists("Not a key"));
        }

        [Test]
        public void test_Run_writes_the_chosen_jobs_report()
        {
            RunReport(1, DialogResult.OK, DialogResult.OK);
            var report = new XmlDocument();
            report.Load(reportFile);
            Assert.AreEqual("ISO Report", report.SelectSingleNode("/Report/@Name").Value);
            Assert.AreEqual("Press B", report.SelectSingleNode("/Report/TopSide/Information/@PressName").Value);
            Assert.IsNull(report.SelectSingleNode("/Report/BottomSide"), "a side with no information is left out");
            var density = (XmlElement)report.SelectSingleNode("/Report/TopSide/Attribute");
            // Job 2's top-side Density deviations are 1.5 − 1.25 = 0.25 and 1.75 − 1.25 = 0.5,
            // which gives count 2, mean 0.375, min 0.25 and max 0.5.
            Assert.AreEqual(new[] { "Density", "2", "0.375", "0.25", "0.5" }, new[] { "Name", "Count", "Mean", "Min", "Max" }.Select(density.GetAttribute));
            Assert.AreEqual(1, report.SelectNodes("/Report/TopSide/Attribute").Count);
            var status = (XmlElement)report.SelectSingleNode("/Report/TopSide/Status");
            // The side is out of tolerance because the 0.5 Density deviation exceeds its 0.3
            // tolerance, even though Dot Gain's 20 − 18 = 2 lies within 3.
            Assert.AreEqual(new[] { "false", "ISO 12647-2" }, new[] { "InTolerance", "Standard" }.Select(status.GetAttribute));
            StringAssert.Contains("Density", File.ReadAllText(Path.Combine(settingsFolder, "JobSummaryReport.ini")));
        }

        /// <summary>
        /// Index -1 leaves the job list with no selection, so OK alone must not produce a report.
        /// </summary>
        [TestCase(1, DialogResult.Cancel, DialogResult.OK)]
        [TestCase(-1, DialogResult.OK, DialogResult.OK)]
        [TestCase(1, DialogResult.OK, DialogResult.Cancel)]
        public void test_Run_writes_no_report_when_cancelled_or_no_job_chosen(int jobIndex, DialogResult jobChooserAnswer, DialogResult optionsAnswer)
        {
            RunReport(jobIndex, jobChooserAnswer, optionsAnswer);
            Assert.IsFalse(File.Exists(reportFile));
        }

        /// <summary>
        /// Runs the plug-in as the host does, answering the job chooser and then the report options (Density ticked).
        /// </summary>
        private static void RunReport(int jobIndex, DialogResult jobChooserAnswer, DialogResult optionsAnswer)
        {
            EventHandler answer = (sender, e) =>
            {
                // Only visible forms that still have no DialogResult are answered. A dialog that
                // was answered but has not closed yet is not answered again when Idle fires once
                // more.
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(form => form.Visible && form.DialogResult == DialogResult.None).ToList())
                {
                    // CheckedListBox derives from ListBox, so this finds the list in either
                    // dialog, and the cast below tells the report options apart from the job
                    // chooser.
                    var list = dialog.Controls.OfType<ListBox>().Single();
                    var options = list as CheckedListBox;
                    if (options == null)
                    {
                        list.SelectedIndex = jobIndex;
                    }
                    else
                    {
                        options.SetItemChecked(options.Items.IndexOf("Density"), true);
                    }
                    // Setting DialogResult on a modal form ends its ShowDialog with that result.
                    dialog.DialogResult = options == null ? jobChooserAnswer : optionsAnswer;
                }
            };
            Application.Idle += answer;
            try
            {
                new ISOReport().Run(null);
            }
            finally
            {
                // Application.Idle is static, so a handler left attached would answer dialogs in
                // later tests.
                Application.Idle -= answer;
            }
        }

        private static string Sample(int jobId, bool topSide, string attribute, double value, double target, double tolerance)
        {
            // XmlConvert writes the numbers independently of culture. TopSide is lowercased
            // because XML boolean parsing accepts true, false, 1 or 0, but not the True that
            // bool.ToString() gives.
            return string.Format("<Sample><JobId>{0}</JobId><TopSide>{1}</TopSide><Attribute>{2}</Attribute><Value>{3}</Value><Target>{4}</Target><Tolerance>{5}</Tolerance></Sample>",
                jobId, topSide.ToString().ToLower(), attribute, XmlConvert.ToString(value), XmlConvert.ToString(target), XmlConvert.ToString(tolerance));
        }
    }
}
