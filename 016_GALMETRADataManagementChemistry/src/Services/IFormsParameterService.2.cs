/*
 * Declares the parameter service for the forms layer. It covers three master chemical list
 * strings, creation of required station, sample and result parameters, enforcement of required
 * parameters, and parameter deletion.
 */
using GALMETRA.DataManagement.Chemistry.BaseImplementations;
using GALMETRA.DataManagement.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.FluentValidation;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.DataManagement.Core.UserInterface;
using GALMETRA.DataManagement.Core.WinForms;
using Infragistics.Win.UltraWinEditors;
using GALMETRA.DataManagement.Core.WinForms.Controls;
using GALMETRA.DataManagement.Data;
using Parameter = GALMETRA.DataManagement.Chemistry.BaseImplementations.Parameter;
using GALMETRA.DataManagement.Core.Data;
using System.Windows.Forms;
using Infragistics.Win;
using GALMETRA.DataManagement.Data.KnownSchema;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface IFormsParameterService
    {
        string MasterChemicalListDefaultName { get; }

        string MasterChemicalListDefaultPath { get; }

        string MasterChemicalListPath { get; }

        /// <summary>
        /// Each Create method returns a bool and separately reports, through structureChanged,
        /// whether it altered the structure.
        /// </summary>
        bool CreateRequiredStationParameters(out bool structureChanged);

        bool CreateRequiredSampleParameters(out bool structureChanged);

        bool CreateRequiredResultParameters(out bool structureChanged);

        bool EnforceRequiredParameters();

        /// <summary>
        /// showPrompts decides whether the deletion may prompt the user.
        /// </summary>
        bool DeleteParameter(IParameter parameter, bool showPrompts);
    }
}
