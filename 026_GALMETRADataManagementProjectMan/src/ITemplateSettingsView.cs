/*
 * Fills a view with available templates as string pairs, and displays one template together with
 * its name.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.ProjectManager
{
	public interface ITemplateSettingsView
	{
		void PopulateAvailableTemplates(Dictionary<string, string> availableTemplates);
		void PopulateTemplateView(ITemplate template, string templateName);
	}
}
