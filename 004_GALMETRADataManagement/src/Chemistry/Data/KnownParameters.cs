/*
 * Resolves chemistry parameters by key string, numeric id or function id, and caches each result
 * in static dictionaries split by parameter type. ParameterNames holds the key strings, the
 * required and optional key sets and the display aliases. KnownParameters turns those keys into
 * IParameter objects through ChemicalServices.Parameters, and turns function ids into calculated
 * parameters through Functions.Instance. The caches are process-wide state: SetTemplateSource must
 * supply the data accessor first, and the name and function lookups call CheckLoadTime, which
 * empties every cache once the template's LoadTime moves past the last one seen, so a template
 * reload forces fresh lookups.
 */
namespace GALMETRA.DataManagement.Chemistry.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GALMETRA.DataManagement.Chemistry.Services;
    using GALMETRA.DataManagement.Core.Services;

    public static class ParameterNames {
        public const string Ca = "KEY_Ca";
        public const string Eh = "KEY_Eh";
        public const string Temperature = "KEY_Temp";
        public const string pH_Field = "KEY_pH_Field";
        public const string Conductivity = "KEY_EC_Field";
        public const string TDS = "KEY_TDS";
        public const string Mg = "KEY_Mg";
        public const string Na = "KEY_Na";
        public const string K = "KEY_K";
        public const string Cl = "KEY_Cl";
        public const string HCO3 = "KEY_HCO3";
        public const string CO3 = "KEY_CO3";
        public const string SO4 = "KEY_SO4";
        public const string SiO2 = "KEY_Si";
        public const string Density = "KEY_Density";
        public const string OH = "KEY_OH";
        public const string O18 = "KEY_18O";
        public const string H2 = "KEY_2H";
        public const string MeasuredAlkalinity = "KEY_ALKALINITY";
        public const string FE = "KEY_FE";
        public const string NO3 = "KEY_NO3";
        public const string PH_LAB = "KEY_PH_LAB";
        public const string EC_LAB = "KEY_EC_LAB";
        public const string MEASURED_HARDNESS = "KEY_MEASURED_HARDNESS";
        public const string HTC_EFFLUENT_VOLUME_FIELD = "KEY_HTC_EFFLUENT_VOLUME_FIELD";
        public const string HTC_MASS_FIELD = "KEY_HTC_MASS_FIELD";
        public const string ModeledAlkalinity = "KEY_ALKALINITY_MOD";
        public const string IonicStrength = "KEY_IonicStrength";
        public const string MassH2O = "KEY_MassH2O";
        public const string PercentError = "KEY_PercentError";

        /// <summary>
        /// Builds a new list on every read, so a caller that adds or removes entries does not
        /// change what later callers get. GetRequiredParameters resolves these keys in this order.
        /// </summary>
        public static List<string> Required {
            get {
                return new List<string>() { Ca, Cl, CO3, Conductivity, Eh, HCO3, K, Mg, Na, pH_Field, Temperature, SiO2, SO4, TDS };
            }
        }

        /// <summary>
        /// Keys of optional measurements; like Required, this is a fresh list on each read.
        /// </summary>
        public static List<string> Optional {
            get {
                return new List<string>() { OH, O18, H2, MeasuredAlkalinity, FE, NO3 };
            }
        }

        /// <summary>
        /// Maps a key to a display label. The listed keys get fixed text, and any other key has
        /// every "KEY_" removed, e.g. "KEY_Mg" becomes "Mg" and "KEY_HTC_MASS_FIELD" becomes
        /// "HTC_MASS_FIELD". A null name falls to the default branch, where Replace throws
        /// NullReferenceException.
        /// </summary>
        public static string GetKnownParameterAlias(string parameterName) {
            switch(parameterName) {
                case SiO2:
                    return "SiO2";
                case Eh:
                    return "eH";
                case Temperature:
                    return "Temperature";
                case Conductivity:
                    return "Conductivity";
                case pH_Field:
                    return "pH (Field)";
                case PercentError:
                    return "Percent Error";
                case IonicStrength:
                    return "Ioninc Strength";
                case PH_LAB:
                    return "pH (Lab)";
                case O18:
                    return "18O";
                case ModeledAlkalinity:
                    return "Alkalinity (modeled)";
                case MeasuredAlkalinity:
                    return "Alkalinity (measured)";
                default:
                    return parameterName.Replace("KEY_", "");
            }
        }
    }

    public class KnownParameters {
        /// <summary>
        /// Supplies the template whose LoadTime CheckLoadTime watches. It stays null until
        /// SetTemplateSource runs, so any lookup that calls CheckLoadTime before then throws
        /// NullReferenceException.
        /// </summary>
        private static IDatabaseAccessor _dataAccess;
        internal static void SetTemplateSource(IDatabaseAccessor dataAccess) {
            _dataAccess = dataAccess;
        }

        /// <summary>
        /// The name-keyed caches hold lower-cased names. m_parameters serves every type that has no
        /// cache of its own, such as Measured and Modeled.
        /// </summary>
        private static Dictionary<string, IParameter> m_parameters = new Dictionary<string, IParameter>();
        /// <summary>
        /// Keyed by the Id of the returned parameter, not the argument; only GetParameter(int)
        /// fills it.
        /// </summary>
        private static Dictionary<int, IParameter> m_parametersById = new Dictionary<int, IParameter>();
        private static Dictionary<string, IParameter> m_stationParameters = new Dictionary<string, IParameter>();
        private static Dictionary<string, IParameter> m_sampleParameters = new Dictionary<string, IParameter>();
        private static Dictionary<string, IParameter> m_resultParameters = new Dictionary<string, IParameter>();
        /// <summary>
        /// Calculated parameters, keyed by each function's Id cast to FunctionId;
        /// LoadCalculatedParameters fills it in one pass.
        /// </summary>
        private static Dictionary<FunctionId, IFunction> m_calculatedParameters = new Dictionary<FunctionId, IFunction>();

        /// <summary>
        /// Starts at DateTime.MinValue, so the first CheckLoadTime call against any later template
        /// LoadTime records that time and clears the still-empty caches.
        /// </summary>
        private static DateTime m_lastLoadTime = DateTime.MinValue;

        /// <summary>
        /// Drops every cached entry when the template reports a newer LoadTime, because entries
        /// resolved against the old template could be stale. An equal or older LoadTime leaves the
        /// caches as they are.
        /// </summary>
        private static void CheckLoadTime() {
            if(m_lastLoadTime < _dataAccess.Template.LoadTime) {
                m_lastLoadTime = _dataAccess.Template.LoadTime;
                m_parameters.Clear();
                m_parametersById.Clear();
                m_stationParameters.Clear();
                m_sampleParameters.Clear();
                m_resultParameters.Clear();
                m_calculatedParameters.Clear();
            }
        }

        /// <summary>
        /// Serves the function from the cache if present; otherwise it loads all functions and then
        /// reads the entry. If the id is still absent after loading, the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static IParameter GetParameter(FunctionId functionId) {
            CheckLoadTime();
            if(m_calculatedParameters.ContainsKey(functionId)) {
                return m_calculatedParameters[functionId];
            } else {
                LoadCalculatedParameters();
                return m_calculatedParameters[functionId];
            }
        }

        /// <summary>
        /// Adds every function that Functions.Instance returns. Dictionary.Add throws
        /// ArgumentException when an Id is already present, whether it came from an earlier load or
        /// repeats among the returned functions.
        /// </summary>
        private static void LoadCalculatedParameters() {
            foreach(IFunction f in Functions.Instance.LoadFunctions()) {
                m_calculatedParameters.Add((FunctionId)f.Id, f);
            }
        }

        /// <summary>
        /// Looks up the numeric id through the service and caches a hit under result.Id. A null
        /// result is not cached, so each miss queries the service again.
        /// </summary>
        public static IParameter GetParameter(int id) {
            if(m_parametersById.ContainsKey(id)) {
                return m_parametersById[id];
            } else {
                IParameter result = GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameter(id);
                if(result != null) {
                    m_parametersById.Add(result.Id, result);
                }
                return result;
            }
        }

        public static IParameter GetParameter(string parameterName, ParameterType type = ParameterType.Measured) {
            CheckLoadTime();
            // Lower-casing the key with the current culture lets "KEY_Ca" and "key_ca" share one
            // cache entry, while the service still receives the name as given. A null name throws
            // NullReferenceException here.
            string key = parameterName.ToLower();
            IParameter parameter = null;
            // Station, Sample and Result each have their own cache. A miss asks the service and
            // caches only a non-null hit, so an unknown name is queried again on every call.
            if(type == ParameterType.Station) {
                if(m_stationParameters.ContainsKey(key)) {
                    return m_stationParameters[key];
                } else {
                    parameter = GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameter(parameterName, type);
                    if(parameter != null) {
                        m_stationParameters.Add(key, parameter);
                    }
                    return parameter;
                }
            } else if(type == ParameterType.Sample) {
                if(m_sampleParameters.ContainsKey(key)) {
                    return m_sampleParameters[key];
                } else {
                    parameter = GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameter(parameterName, type);
                    if(parameter != null) {
                        m_sampleParameters.Add(key, parameter);
                    }
                    return parameter;
                }
            } else if(type == ParameterType.Result) {
                if(m_resultParameters.ContainsKey(key)) {
                    return m_resultParameters[key];
                } else {
                    parameter = GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameter(parameterName, type);
                    if(parameter != null) {
                        m_resultParameters.Add(key, parameter);
                    }
                    return parameter;
                }
            } else if(type == ParameterType.Calculated) {
                // Calculated names are matched case-insensitively against the InternalName of
                // functions already in the cache. This branch does not load functions, so it
                // returns null while the cache is empty.
                foreach(IFunction f in m_calculatedParameters.Values) {
                    if(f.InternalName.Equals(parameterName, StringComparison.CurrentCultureIgnoreCase)) {
                        return f;
                    }
                }
                return null;
            } else {
                // Every remaining type, such as Measured and Modeled, shares m_parameters keyed by
                // name alone. The parameter first cached for a name is therefore returned for
                // later lookups of that name under any of these types.
                if(m_parameters.ContainsKey(key)) {
                    return m_parameters[key];
                } else {
                    parameter = GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameter(parameterName, type);
                    if(parameter != null) {
                        m_parameters.Add(key, parameter);
                    }
                    return parameter;
                }
            }
        }

        /// <summary>
        /// Tries each ParameterType in enum declaration order and returns the first non-null match,
        /// or null when no type matches.
        /// </summary>
        public static IParameter FindParameter(string parameterName) {
            foreach(ParameterType type in Enum.GetValues(typeof(ParameterType))) {
                IParameter result = GetParameter(parameterName, type);
                if(result != null) {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns one Measured entry per Required key, in list order. A key the service cannot
        /// resolve leaves a null entry in the list rather than being skipped.
        /// </summary>
        public static List<IParameter> GetRequiredParameters() {
            List<IParameter> result = new List<IParameter>();
            foreach(string name in ParameterNames.Required) {
                result.Add(GetParameter(name, ParameterType.Measured));
            }
            return result;
        }

        /// <summary>
        /// Loads calculated parameters only when the cache is empty, then returns a new list sorted
        /// by Order, keeping only Active ones when activeOnly is true. OrderBy is stable, so
        /// entries with equal Order keep dictionary enumeration order.
        /// </summary>
        public static List<IFunction> GetCalculatedParameters(bool activeOnly) {
            if(m_calculatedParameters.Count == 0) {
                LoadCalculatedParameters();
            }
            if(activeOnly) {
                return m_calculatedParameters.Values.Where(p => p.Active).OrderBy(p => p.Order).ToList();
            } else {
                return m_calculatedParameters.Values.OrderBy(p => p.Order).ToList();
            }
        }

        /// <summary>
        /// These shortcuts resolve fixed keys as Measured parameters through the name-based cache.
        /// </summary>
        public static IParameter Ca {
            get {
                return GetParameter(ParameterNames.Ca);
            }
        }

        public static IParameter Eh {
            get {
                return GetParameter(ParameterNames.Eh);
            }
        }

        public static IParameter Temperature {
            get {
                return GetParameter(ParameterNames.Temperature);
            }
        }

        public static IParameter pH_Field {
            get {
                return GetParameter(ParameterNames.pH_Field);
            }
        }

        public static IParameter Conductivity {
            get {
                return GetParameter(ParameterNames.Conductivity);
            }
        }

        public static IParameter TDS {
            get {
                return GetParameter(ParameterNames.TDS);
            }
        }

        public static IParameter Mg {
            get {
                return GetParameter(ParameterNames.Mg);
            }
        }

        public static IParameter Na {
            get {
                return GetParameter(ParameterNames.Na);
            }
        }

        public static IParameter K {
            get {
                return GetParameter(ParameterNames.K);
            }
        }

        public static IParameter Cl {
            get {
                return GetParameter(ParameterNames.Cl);
            }
        }

        public static IParameter HCO3 {
            get {
                return GetParameter(ParameterNames.HCO3);
            }
        }

        public static IParameter CO3 {
            get {
                return GetParameter(ParameterNames.CO3);
            }
        }

        public static IParameter SO4 {
            get {
                return GetParameter(ParameterNames.SO4);
            }
        }

        public static IParameter SiO2 {
            get {
                return GetParameter(ParameterNames.SiO2);
            }
        }

        public static IParameter Density {
            get {
                return GetParameter(ParameterNames.Density);
            }
        }

        public static IParameter OH {
            get {
                return GetParameter(ParameterNames.OH);
            }
        }

        public static IParameter O18 {
            get {
                return GetParameter(ParameterNames.O18);
            }
        }

        public static IParameter H2 {
            get {
                return GetParameter(ParameterNames.H2);
            }
        }

        public static IParameter MeasuredAlkalinity {
            get {
                return GetParameter(ParameterNames.MeasuredAlkalinity);
            }
        }

        public static IParameter pH_Lab {
            get {
                return GetParameter(ParameterNames.PH_LAB);
            }
        }

        /// <summary>
        /// The sample and station shortcuts use plain field names rather than KEY_ constants, and
        /// each goes to its own typed cache.
        /// </summary>
        public static IParameter SampleDate {
            get {
                return GetParameter("SampleDate", ParameterType.Sample);
            }
        }

        public static IParameter StationName {
            get {
                return GetParameter("Name", ParameterType.Station);
            }
        }

        public static IParameter StationX {
            get {
                return GetParameter("X", ParameterType.Station);
            }
        }

        public static IParameter StationY {
            get {
                return GetParameter("Y", ParameterType.Station);
            }
        }

        /// <summary>
        /// The calculated shortcuts go through the FunctionId overload, which loads all functions
        /// on first use.
        /// </summary>
        public static IParameter SodiumHazard {
            get {
                return GetParameter(FunctionId.SodiumHazard);
            }
        }

        public static IParameter SumOfIons {
            get {
                return GetParameter(FunctionId.SumOfIons);
            }
        }

        public static IParameter SumOfCations {
            get {
                return GetParameter(FunctionId.SumOfCations);
            }
        }

        public static IParameter SumOfAnions {
            get {
                return GetParameter(FunctionId.SumOfAnions);
            }
        }

        /// <summary>
        /// The modeled shortcuts pass ParameterType.Modeled, which shares m_parameters with
        /// Measured lookups.
        /// </summary>
        public static IParameter ModeledAlkalinity {
            get {
                return GetParameter(ParameterNames.ModeledAlkalinity, ParameterType.Modeled);
            }
        }

        public static IParameter IonicStrength {
            get {
                return GetParameter(ParameterNames.IonicStrength, ParameterType.Modeled);
            }
        }

        public static IParameter MassH2O {
            get {
                return GetParameter(ParameterNames.MassH2O, ParameterType.Modeled);
            }
        }

        public static IParameter PercentError {
            get {
                return GetParameter(ParameterNames.PercentError, ParameterType.Modeled);
            }
        }
    }
}
