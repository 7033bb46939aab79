/*
 * Carries an interpolation failure as an error code plus context: the settings involved, the name
 * (or key=value text) of the parameter that failed, and a configuration file path, any of which
 * may be null. Callers read the code through ErrorCode and turn it into readable text with
 * GetErrorString, because neither constructor passes a message to the base Exception. The second
 * constructor also keeps the underlying exception as InnerException.
 */
using System;
using GALMETRA.Interpolation.Business.Model;

namespace GALMETRA.Interpolation.Business
{
    /// <summary>
    /// Represents errors that occur during application execution.
    /// </summary>
    public class InterpolationException : Exception
    {
        private InterpolationSettings interpolationSettings;

        private string paramName;
        private string configurationFile;

        private InterpolationErrorCode errorCode;

        /// <summary>
        /// Categories of failure; GetErrorString has one fixed English phrase for each of these
        /// eight members.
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

        public InterpolationException(InterpolationErrorCode error, InterpolationSettings interpolationSettings, string paramName,
                                 string configurationFile)
            : base()
        {
            this.errorCode = error;

            this.interpolationSettings = interpolationSettings;

            this.paramName = paramName;
            this.configurationFile = configurationFile;
        }

        /// <summary>
        /// Passing null as the message leaves Message at the base Exception default, so the
        /// meaningful text comes from GetErrorString, while the cause stays reachable through
        /// InnerException.
        /// </summary>
        public InterpolationException(InterpolationErrorCode error, InterpolationSettings interpolationSettings, string paramName,
                                 string configurationFile, Exception innerException)
            : base(null, innerException)
        {
            this.errorCode = error;

            this.interpolationSettings = interpolationSettings;

            this.paramName = paramName;
            this.configurationFile = configurationFile;
        }

        public InterpolationErrorCode ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        /// <summary>
        /// The only context property with a setter, so a handler can attach settings after the
        /// exception has been built.
        /// </summary>
        public InterpolationSettings InterpolationSetting
        {
            get
            {
                return interpolationSettings;
            }
            set
            {
                interpolationSettings = value;
            }

        }

        public string ParamName
        {
            get
            {
                return paramName;
            }
        }

        public string ConfigurationFile
        {
            get
            {
                return this.configurationFile;
            }
        }

        /// <summary>
        /// Maps the error code to a fixed phrase with a switch that covers every named member.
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
            }
            // Reached only for a code outside the eight named members, such as an integer cast to
            // the enum.
            return "Unknown error";
        }
    }
}
