/*
 * Defines the application exception that carries an error code alongside the usual message and
 * inner exception. The code is held as a plain Enum, so the Errors values below or any other enum
 * can be passed, and ErrorCode can read or replace it after construction. The constructors without
 * an Enum argument leave the code null.
 */
using System;

namespace GALMETRA.V3D.Exceptions
{
    public class InternalException : ApplicationException
    {
        /// <summary>
        /// Members take implicit numbers in declaration order, so inserting one in the middle
        /// renumbers every later member wherever codes are stored or compared as integers.
        /// </summary>
        public enum Errors
        {
            AddObjectFailed,
            BaseVolumeCreationFailed,
            BusinessRuleNotFollowed,
            BusinessRuleValidationFailed,
            CopySurfaceToHorizonFailed,
            CreateFormFailed,
            CreateHorizonFailed,
            CreateNewProjectFailed,
            CreateObjectFailed,
            CreateViualObject2DFaild,
            CreateVisualObject3DFailed,
            DataObjectCannotBeRemoved,
            DeleteVertexFailed,
            DirectoryDoesNotExist,
            ExtensionPointsMissingExtension,
            FetchObjectFailed,
            FileImportFailed,
            GeoTransformationFailed,
            GetObjectFailed,
            HdsFileOutsideVModProject,
            InstantiateManifestFailed,
            InstantiateObjectFailed,
            InstantiatePluginFailed,
            InstantiateResourceManagerFailed,
            InvalidBottomHorizonType,
            InvalidDataObject,
            InvalidMiddleHorizonType,
            InvalidShapeFileContent,
            InvalidTopHorizonType,
            InvalidGridSize,
            LoggerIdAlreadyExist,
            LoggerOutsideWellPath,
            MFRError,
            NetCDFReadingError,
            ObjectIsReadOnly,
            OutSideOfArea,
            ProjectCannotBeSaved,
            PropertyFileReadingError,
            RemoveObjectFailed,
            RequiredDataMissing,
            SaveObjectFailed,
            ScreenIdAlreadyExist,
            ScreenInvalidBottom,
            ScreenOutsideWellPath,
            ServiceMissingException,
            StructuralZoneCreationFailed,
            TopIdAlreadyExist,
            TopOutsideWellPath,
            UnAuthorizedIOAccess,
            UnitConversionError,
            UndefinedTimeUnit,
            UpdateVisualObject2DFailed,
            WorkSpaceNotFound,
            ViewCannotBeClosed,
            ViewInitializationFailed,
            InitCFunctionFailed,
            AddScheduleItemFailed,
            VModProjectImportError,
            TranslationFailed,
            FileDoesNotExist,
            AccessDenied,
            NetCDFFileError,
            ModflowInFileCreationFailed,
            GetDataObjectSettingsFailed,
            NoBoundaryCondtions,
            SurfaceDoesNotCoverModelArea,
            TimeScheduleOutOfRange,
            // Codes the callers use.
            ARGUMENT_BAD_VALUE,
            BAD_DATA,
            NAN_POINT,
            ObjectDoesNotExist,
            SettingsStyleAplyingError,
            SurfaceWrongSerialization
        }

        #region Fields

        private Enum errorCode;

        #endregion

        public InternalException() : base() { }
        public InternalException(string message) : base(message) { }
        public InternalException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Used by runtime serialization; it restores the state kept by the base exception.
        /// </summary>
        protected InternalException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Sets only the code; Message is the base class's default text.
        /// </summary>
        public InternalException(Enum error)
        {
            errorCode = error;
        }

        /// <summary>
        /// Passes a null message, so Message falls back to the base default text while
        /// InnerException keeps the cause.
        /// </summary>
        public InternalException(Enum error, Exception innerException)
            : base(null, innerException)
        {

            errorCode = error;
        }

        public InternalException(Enum error, string programmerMessage)
            : base(programmerMessage)
        {

            errorCode = error;
        }

        public InternalException(Enum error, string programmerMessage, Exception innerException)
            : base(programmerMessage, innerException)
        {

            errorCode = error;
        }

        public Enum ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }


    }
}
