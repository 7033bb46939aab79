/*
 * Service for parameters and parameter groups. It looks parameters up by id or short name and
 * lists them by kind. It loads, saves, creates and deletes groups, keeps auto groups tied to a
 * field value, and creates parameters from master list entries or from explicit attributes.
 * Listeners to group list updates subscribe to the single event it declares.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface IParameterService
    {
        event System.EventHandler ParameterGroupListUpdatedListUpdated;
        /// <summary>
        /// groups is a ParameterGroupType flags value, so several kinds can be requested at once,
        /// for example Cations | Anions, which is 16 | 32 = 48.
        /// </summary>
        List<ParameterGroup> GetParametersGroupList(ParameterGroupType groups);
        IParameter GetParameter(int id);
	    IParameterGroup GetParameterGroup(int id);
	    /// <summary>
	    /// Compares against short names (of the given type, if one is given); call it before creating a
	    /// parameter to avoid a duplicate.
	    /// </summary>
	    bool ParameterAlreadyExists(string shortName, int? type = null);
	    IList<IParameter> GetSampleParameters();
	    IList<IParameter> GetStationParameters();
	    IList<IParameter> GetResultParameters();
	    IList<IParameter> GetMeasuredParameters();
	    IList<IParameter> GetModeledParameters();
	    IList<IParameter> GetCalculatedParameters();
	    IList<IParameter> GetAllParameters();
	    IList<IParameter> GetAllUnmeasuredParameters();
	    /// <summary>
	    /// Maps each parameter id to its unit item.
	    /// </summary>
	    Dictionary<int, IUnitItem> GetAllParametersIdsAndUnits();
        /// <summary>
        /// When type is omitted, ParameterType.Measured is passed.
        /// </summary>
        IParameter GetParameter(string shortName, ParameterType type = ParameterType.Measured);
        DataTable GetParameterGroupTable(ParameterGroup group);
        void UpdateParameter(IParameter parameter);
        void ConvertMeasuredParameterToModeled(IParameter parameter, string key);
        void DeleteGroup(int groupId);
        ParameterGroup NewGroup();
        ParameterGroup GetAutoGroup(Field field, string value);
        void UpdateAutoGroup(ParameterGroup parameterGroup, bool commit);
        void UpdateAllAutoGroups();
        void Save(ParameterGroup group);
        void CreateRequiredMeasuredParameters();
        void CreateNewParameters(List<MasterParameter> masterParameters);
        void CreateNewMeasuredParameter(string name, string CAS, IUnitItem unitItem);
        void CreateNewMeasuredParameter(string shortName, string name, string formula, double? formulaWeight, string displayFormat, string CAS, IUnitItem unitItem,
                                        double? solubility, double? valency, string description);
        /// <summary>
        /// type is a plain int holding a ParameterType value. Modeled is 3, the same bits as Sample
        /// | Station (1 | 2), so bit masking cannot tell them apart. The nullable unitId,
        /// formulaWeight, solubility and valency may be null, and key defaults to null.
        /// </summary>
        void CreateNewParameter(string shortName, string name, string description, string CAS, int? unitId, int type, string displayFormat,
                                string formula, double? formulaWeight, double? solubility, double? valency, bool calculatable, string key = null);
    }
}
