using System;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Business
{
    /// <summary>
    /// The exception that is thrown when an interpolation fails.
    /// </summary>
    public class InterpolationException : Exception
    {
        /// <summary>
        /// Each code maps to a fixed English text in GetErrorString; the text does not come from
        /// the localized resources.
        /// </summary>
        public enum InterpolationErrorCode
        {
            Interpol_Err,
            Load_Engine_Err,
            Config_Sett_Err,
            Transl_Sett_Err,
            Engine_Err,
            Inv_Arg_Err,
            Load_XML_Err,
            InputOutputFile_Err
        }
        /// <summary>
        /// Creates an interpolation exception
        /// </summary>
        /// <param name="error">The defined error.</param>
        /// <param name="interpolationSettings">The settings used.</param>
        /// <param name="paramName">The name of the parameter that caused the exception.</param>
        /// <param name="configurationFile">The path to the vmod.xml</param>
        public InterpolationException(InterpolationErrorCode error, InterpolationSettings interpolationSettings, string paramName, string configurationFile)
            : base()
        {
            // Every field may be null; the configurer throws with null settings and a null
            // configuration file.
            this.errorCode = error;
            this.interpolationSettings = interpolationSettings;
            this.paramName = paramName;
            this.configurationFile = configurationFile;
        }
        /// <summary>
        /// Creates an interpolation exception
        /// </summary>
        /// <param name="error">The defined error.</param>
        /// <param name="interpolationSettings">The settings used.</param>
        /// <param name="paramName">The name of the parameter that caused the exception.</param>
        /// <param name="configurationFile">The path to the vmod.xml</param>
        /// <param name="innerException">The inner exception.</param>
        public InterpolationException(InterpolationErrorCode error, InterpolationSettings interpolationSettings, string paramName, string configurationFile, Exception innerException)
            : base(null, innerException)
        {
            // A null message makes Exception.Message fall back to the runtime's default text, so
            // GetErrorString gives the readable description.
            this.errorCode = error;
            this.interpolationSettings = interpolationSettings;
            this.paramName = paramName;
            this.configurationFile = configurationFile;
        }
        private InterpolationSettings interpolationSettings;
        private string paramName;
        private string configurationFile;
        private InterpolationErrorCode errorCode;
        public InterpolationErrorCode ErrorCode
        {
            get { return errorCode; }
        }
        /// <summary>
        /// This is the only settable property, so a handler can attach settings after construction;
        /// the other properties are fixed.
        /// </summary>
        public InterpolationSettings InterpolationSetting
        {
            get { return interpolationSettings; }
            set { interpolationSettings = value; }
        }
        public string ParamName
        {
            get { return paramName; }
        }
        public string ConfigurationFile
        {
            get { return configurationFile; }
        }
        /// <summary>
        /// The default branch covers integers cast to InterpolationErrorCode that fall outside the
        /// defined values.
        /// </summary>
        public string GetErrorString()
        {
            switch (this.ErrorCode)
            {
                case InterpolationErrorCode.Interpol_Err:
                    return "Error interpolating";
                case InterpolationErrorCode.Load_Engine_Err:
                    return "Failed to load engine";
                case InterpolationErrorCode.Config_Sett_Err:
                    return "Invalid configuration settings";
                case InterpolationErrorCode.Transl_Sett_Err:
                    return "Error occurred while translating settings";
                case InterpolationErrorCode.Engine_Err:
                    return "Error running interpolation engine";
                case InterpolationErrorCode.Inv_Arg_Err:
                    return "Invalid argument";
                case InterpolationErrorCode.Load_XML_Err:
                    return "Error loading vmod.xml";
                case InterpolationErrorCode.InputOutputFile_Err:
                    return "Error reading/reading input or output file";
                default:
                    return "Unknown error";
            }
        }
    }
}
