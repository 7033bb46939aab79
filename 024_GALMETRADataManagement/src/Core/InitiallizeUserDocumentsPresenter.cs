/*
 * Fills a view with the project and template folder paths, falling back to Projects and Templates
 * folders under the user's personal folder and product name when the stored settings are empty. On
 * validation it creates both folders, writes them back to the user settings, saves, and resets the
 * project template files. OnViewReady needs View to be assigned first. ValidateSettings uses
 * whatever paths the view holds at that moment, which may have been edited since.
 */
using System;
using System.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core
{
  public class InitiallizeUserDocumentsPresenter
  {
    public IInitiallizeUserDocuments View { get; set; }

    public void OnViewReady()
    {
      View.ProjectPath = UserSettings.Default.DefaultProjectsPath;
      if (View.ProjectPath == null || View.ProjectPath == "")
      {
        // The path is the personal folder, then the product name, then Projects; the template
        // default below is built the same way with Templates.
        View.ProjectPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Product.CurrentProduct.ProductName, "Projects");
      }

      View.TemplatePath = UserSettings.Default.TemplatesPath;
      if (View.TemplatePath == null || View.TemplatePath == "")
      {
        View.TemplatePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Product.CurrentProduct.ProductName, "Templates");
      }
    }

    public bool ValidateSettings()
    {
      // If either directory cannot be created, nothing is saved. Any exception along the way is
      // logged and shown, and the method returns false instead of throwing.
      try
      {
        Directory.CreateDirectory(View.ProjectPath);
        Directory.CreateDirectory(View.TemplatePath);

        UserSettings.Default.DefaultProjectsPath = View.ProjectPath;
        UserSettings.Default.TemplatesPath = View.TemplatePath;
        UserSettings.Default.Save();

        //if we have updated the template path, we will need to reset the templates for the projects
        CoreServices.Project.ResetTemplateFiles();

        UserSettings.Default.Save();
       
      }
      catch (Exception ex)
      {
        Common.Messaging.LogAndShowErrorMessage(ex);
        return false;
      }

      return true;
    }
  }
}
