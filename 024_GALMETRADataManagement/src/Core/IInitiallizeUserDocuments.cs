/*
 * A project path and a template path, both readable and settable.
 */
using GALMETRA.DataManagement.DomainModel.Interface;

namespace GALMETRA.DataManagement.Core
{
    public interface IInitiallizeUserDocuments
    {
        string ProjectPath { get; set; }
        string TemplatePath { get; set; }
    }
}
