// Stand-in for the ATS II host program: loads the report plug-ins named on its command line and, as the
// host's report menu would, lists each IReport by GetName() and runs it.
using System;
using System.Linq;
using System.Reflection;
using Report;

namespace ATSIICore
{
    public static class Host
    {
        public static void Main(string[] args)
        {
            var reportTypes = args.SelectMany(path => Assembly.LoadFrom(path).GetExportedTypes())
                .Where(type => typeof(IReport).IsAssignableFrom(type) && !type.IsAbstract);
            foreach (var reportType in reportTypes)
            {
                var report = (IReport)Activator.CreateInstance(reportType);
                Console.WriteLine(report.GetName());
                report.Run(null);
            }
        }
    }
}
