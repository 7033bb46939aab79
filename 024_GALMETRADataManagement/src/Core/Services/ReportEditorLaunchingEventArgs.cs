/*
 * Event data that carries the report editor being launched, fixed when the arguments are created.
 */
using System;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Services
{
	public class ReportEditorLaunchingEventArgs : EventArgs
	{
        public IReportEditor ReportEditor { get; }

		public ReportEditorLaunchingEventArgs(IReportEditor reportEditor)
		{
			this.ReportEditor = reportEditor;

		}
	}
}
