/*
 * Declares the service contract for borehole templates. It covers listing, lookup by integer id or
 * by name, creation in a folder with or without a design, XML import, save, rename, delete and
 * name checks. It also covers settings verification, per-station annotations and a renderer. It
 * extends IWellProfileSettingsProvider, so one implementation also supplies well profile settings.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IWellProfileService : IWellProfileSettingsProvider
    {
        List<IBoreholeTemplate> GetTemplates();
        IBoreholeTemplate GetTemplate(int templateId);
        IBoreholeTemplate GetTemplate(string templateName);
        IBoreholeTemplate CreateNewTemplate(string templateName, IFolder folder);
        IBoreholeTemplate CreateNewTemplate(string templateName, IFolder folder, IBHLPDesign design);
        /// <summary>
        /// folderId defaults to null, so a caller may import without naming a folder, and the
        /// template content is passed in as the xml string.
        /// </summary>
        IBoreholeTemplate ImportTemplate(string templateName, string xml, int? folderId = null);
        void SaveTemplate(IBoreholeTemplate template, IBHLPDesign design);
        bool TemplateNameAlreadyExists(string name);
        void RenameTemplate(IBoreholeTemplate template, string newName);
        void DeleteTemplate(IBoreholeTemplate bhlp);
        IBHLPDesign GetDesign(IBoreholeTemplate template);
        bool VerifyProjectSettings();
        bool VerifySettings(IWellProfileSettings settings);
        void SaveWellProfileAnnotations(int templateId, IStation station, List<IAnnotation> annotationXml);
        List<IAnnotation> GetWellProfileAnnotations(int templateId, IStation station);
        IWellProfileRenderer GetWellProfileRenderer();
    }
}
