// Stand-ins for the host's job chooser (ATSIICore.JobList, ATSIICore.UI): the jobs of a standard type read
// from the job database, their model, the controller that fills the view, and the view, a list of the jobs.
using System.Data;
using System.Windows.Forms;
using ATSIICore.Targets;
using ATSIICore.UI;
using GenericGUI;

namespace ATSIICore.JobList
{
    public class JobListFactory
    {
        public DataView CreateJobListFromDBFiltered(EStandardType standardType)
        {
            var jobs = ATSIIAppsHelper.GetSqlConnection().Tables["Job"];
            return new DataView(jobs, "StandardType = '" + standardType + "'", "JobName", DataViewRowState.CurrentRows);
        }
    }

    public class ModelJobChooser
    {
        public ModelJobChooser(DataView jobs)
        {
            Jobs = jobs;
        }

        public DataView Jobs { get; }
    }

    public class ControllerJobChooser
    {
        public ControllerJobChooser(FrmJobChooserView view, ModelJobChooser model, Shower shower)
        {
            view.SetJobs(model.Jobs);
        }
    }
}

namespace ATSIICore.UI
{
    public class FrmJobChooserView : DialogForm
    {
        private readonly ListBox jobList = new ListBox { DisplayMember = "JobName", ValueMember = "JobId" };

        public FrmJobChooserView() : base("Choose a job")
        {
            AddContent(jobList);
        }

        public int? SelectedJobId
        {
            get { return jobList.SelectedValue as int?; }
        }

        public void SetJobs(DataView jobs)
        {
            jobList.DataSource = jobs;
        }
    }
}
