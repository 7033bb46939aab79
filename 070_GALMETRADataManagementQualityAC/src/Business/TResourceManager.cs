/*
 * Provides one shared TResourceManager that looks up localized strings in the
 * GALMETRA.DataManagement.QualityAC.LanguageResources resources of the executing assembly, and a
 * nested LanguageResources class holding the key strings that callers pass in. The single instance
 * is built by a static field initializer, and every caller reaches it through GetInstance.
 * SetLocale changes the UI culture of the calling thread, which the underlying ResourceManager
 * uses for later lookups on that thread. GetResource does not throw for a missing, empty or
 * non-string entry: it logs and hands back the key itself, so a gap in the resource file shows on
 * screen as the raw key text.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.QualityAC.Business
{
	/// <summary>
	/// Hidden from COM. The constructor is private, so GetInstance is the only way to get an
	/// object, and all callers share one ResourceManager.
	/// </summary>
	[ComVisibleAttribute(false)]
	public class TResourceManager
	{
		#region Constructor
		
		// This class implements a singleton pattern.  We create the single isntance here
		private static TResourceManager singleManager = new TResourceManager();
		
		#endregion
		#region Public Methods
		
		/// <summary>
		/// Returns the instance created by the static field initializer; no lock is needed because
		/// the runtime runs that initializer once, before the class is first used.
		/// </summary>
		public static TResourceManager GetInstance()
		{
			// The same object on every call, so a locale set through it and the loaded resource
			// sets are shared by all callers.
			return singleManager;
		}		
		#endregion
		#region Private Methods
		/// <summary>
		/// The actual constructor.  Since this should be a singleton, provide a private constructor
		/// </summary>
		private TResourceManager()
		{
			// The base name must equal the namespace-qualified name of the embedded resources, and
			// satellite assemblies for other cultures are searched relative to the executing
			// assembly. A wrong name does not fail here; it shows up later as
			// MissingManifestResourceException inside GetResource.
			resourceManager = new ResourceManager( "GALMETRA.DataManagement.QualityAC.LanguageResources", 
				System.Reflection.Assembly.GetExecutingAssembly() );
		}

		/// <summary>
		/// Affects only the current thread: strings fetched later on this thread follow the new
		/// culture, while other threads keep theirs. A null or unknown culture name makes the
		/// CultureInfo constructor throw, nothing here catches it, and the previous culture stays
		/// in place.
		/// </summary>
		public void SetLocale( string locale )
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture =
				new System.Globalization.CultureInfo( locale );
		}
		/// <summary>
		/// This method does the actual work of reading the resource from the
		/// resource file.  The ".ResourceManager" class does all the work for the 
		/// resource manager
		/// </summary>
		/// <param name="resourceID">The name of the resource to access.</param>
		/// <returns></returns>
		public string GetResource(string resourceID)
		{
			// Stays null if GetString throws, so the finally block can tell that no text was
			// obtained.
			string res = null;

			try
			{
				// GetString uses the thread's CurrentUICulture, falling back through parent
				// cultures to the neutral resources, and returns null instead of throwing when the
				// key is absent from all of them.
				res = resourceManager.GetString(resourceID);
			}
			catch ( ArgumentNullException ) 
			{
				// Raised when resourceID is null; the finally block then returns that null,
				// because the fallback copies the key.
				GALMETRA.Common.Logger.LogVerbose( "GetResource: Null argument in resource request" );
				res = null;
			}
			catch ( InvalidOperationException ) 
			{
				// The key exists but holds an object that is not a string, such as an image; the
				// key itself is returned instead.
				GALMETRA.Common.Logger.LogWarning( "GetResource: Resource ID is not a string resource: " + resourceID );
				res = null;
			}
			catch ( MissingManifestResourceException ) 
			{
				// No neutral resources were found under the base name, so every key will fall back
				// to itself until the resources are embedded.
				GALMETRA.Common.Logger.LogWarning( "GetResource: Unable to locate resource manifest" );
				res = null;
			}
			finally
			{
				// Runs after success and after each caught failure. Null and empty text are both
				// replaced by the key: a key whose value is empty in the .resx returns the key
				// string, not a blank label. An exception type not caught above still passes
				// through here and then propagates to the caller.
				if( res == null || "" == res )
				{
					GALMETRA.Common.Logger.LogWarning( "GetResource: Unable to retrieve language resource: " + resourceID );
					res = resourceID;
				}
			}

			// Either the localized text or, on any caught failure, the unchanged key.
			return res;
		}
		#endregion
		#region Private Members
		/// <summary>
		/// The resource manager object is the object that does all the real work of accessing the
		/// resource file.
		/// </summary>
		private ResourceManager resourceManager;
		#endregion
		#region LanguageResources
		/// <summary>
		/// This class defines the string constants that are the names of the resources that this 
		/// resource manager knows about.  The values of the constants are defined in the language
		/// resource file.  To allow for shorthand, these string are named 'language resources'
		/// </summary>
		[ComVisibleAttribute(false)]
		public class LanguageResources
		{
			/// <summary>
			/// All members are static, so no instance is needed to read a key.
			/// </summary>
			public LanguageResources(){}
			// Define the static string constants.
			// These string names MUST match with the keys defined in the string resource file
			// (.resx), or, the resource manager will not find the resource.
			public static readonly string OK = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_OK";
			/// <summary>
			/// Each value is a resource key that GetResource hands to the ResourceManager. Only the
			/// string matters for the lookup, so a field can be renamed freely, but changing its
			/// value breaks the lookup unless the resource file changes with it.
			/// </summary>
			public static readonly string CANCEL = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CANCEL";
			public static readonly string APPLY = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_APPLY";
			public static readonly string HELP = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HELP";
			public static readonly string ADD = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_ADD";
			public static readonly string REMOVE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_REMOVE";
			/// <summary>
			/// Keys here and below mostly follow the pattern
			/// TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_ plus the field name; the entries noted
			/// further down depart from it and must be matched exactly.
			/// </summary>
			public static readonly string LAB_QUALITY = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_LAB_QUALITY";
			public static readonly string HIGHLIGHTING = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HIGHLIGHTING";
			public static readonly string FONT_ELLIPSIS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_FONT_ELLIPSIS";
			public static readonly string BACKGROUND_COLOR = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BACKGROUND_COLOR";
			public static readonly string BORDER_COLOR = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BORDER_COLOR";
			public static readonly string SAMPLE_PREVIEW = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SAMPLE_PREVIEW";
			/// <summary>
			/// The three comparison keys that follow end in LESS_THAN or WITHIN, matching their
			/// field names.
			/// </summary>
			public static readonly string RELATIVE_PERCENT_DIFFERENCE_LESS_THAN = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_RELATIVE_PERCENT_DIFFERENCE_LESS_THAN";
			public static readonly string COEFFICIENT_OF_VARIATION_LESS_THAN = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_COEFFICIENT_OF_VARIATION_LESS_THAN";
			public static readonly string PERCENT_RECOVERY_WITHIN = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_PERCENT_RECOVERY_WITHIN";
			public static readonly string BLANK_NOTICE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BLANK_NOTICE";
			public static readonly string CHECK_DUPLICATES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CHECK_DUPLICATES";
			public static readonly string CHECK_SPIKES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CHECK_SPIKES";
			public static readonly string CHECK_BLANKS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CHECK_BLANKS";
			public static readonly string LAB_QUALITY_TEMPLATES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_LAB_QUALITY_TEMPLATES";
			public static readonly string SETTINGS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SETTINGS";
			public static readonly string UNABLE_TO_LOAD_TEMPLATE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_UNABLE_TO_LOAD_TEMPLATE";
			public static readonly string UNABLE_TO_LOAD_TEMPLATE_USE_DEFAULT = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_UNABLE_TO_LOAD_TEMPLATE_USE_DEFAULT";
			public static readonly string NEW_TEMPLATE_NAME = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_NEW_TEMPLATE_NAME";
			public static readonly string REQUEST_NEW_TEMPLATE_NAME = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_REQUEST_NEW_TEMPLATE_NAME";
			public static readonly string DUPLICATE_SETTINGS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DUPLICATE_SETTINGS";
			public static readonly string SPIKE_SETTINGS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SPIKE_SETTINGS";
			public static readonly string BLANK_SETTINGS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BLANK_SETTINGS";
			/// <summary>
			/// The key text differs from the field name here: lookups use the string ending in
			/// SELECT_TEMPLATE_FOR_APPLICATION, so that is the entry the resource file needs.
			/// </summary>
			public static readonly string LAB_QUALITY_TEMPLATE_APPLICATION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SELECT_TEMPLATE_FOR_APPLICATION";
			public static readonly string DATA_SOURCES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DATA_SOURCES";
			public static readonly string DATA_ENTITIES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DATA_ENTITIES";
			/// <summary>
			/// These three keys are spelled PARMATER, while the key of PARAMETER_NAMES_DESCRIPTION
			/// is spelled PARAMETER; the resource file must carry each spelling exactly as written
			/// here.
			/// </summary>
			public static readonly string PARAMETER_VALUES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_PARMATER_VALUES";
			public static readonly string PARAMETER_VALUES_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_PARMATER_VALUES_DESCRIPTION";
			public static readonly string PARAMETER_NAMES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_PARMATER_NAMES";
			public static readonly string PARAMETER_NAMES_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_PARAMETER_NAMES_DESCRIPTION";
			/// <summary>
			/// Several keys come in pairs, a plain one and one ending in _DESCRIPTION; each of the
			/// pair is a separate entry and falls back to its own key text if missing.
			/// </summary>
			public static readonly string PARAMETER_INFORMATION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_PARAMETER_INFORMATION";
			public static readonly string PARAMETER_INFORMATION_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_PARAMETER_INFORMATION_DESCRIPTION";
			public static readonly string UNIT_CONVERSION_FACTORS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_UNIT_CONVERSION_FACTORS";
			public static readonly string UNIT_CONVERSION_FACTORS_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_UNIT_CONVERSION_FACTORS_DESCRIPTION";
			public static readonly string QUALITY_CODE_IDENTIFIERS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_QUALITY_CODE_IDENTIFIERS";
			public static readonly string QUALITY_CODE_IDENTIFIERS_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_QUALITY_CODE_IDENTIFIERS_DESCRIPTION";
			public static readonly string BATCH_IDENTIFIERS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BATCH_IDENTIFIERS";
			public static readonly string BATCH_IDENTIFIERS_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BATCH_IDENTIFIERS_DESCRIPTION";
			public static readonly string DETECTION_LIMIT = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DETECTION_LIMIT";
			public static readonly string DETECTION_LIMIT_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DETECTION_LIMIT_DESCRIPTION";
			public static readonly string DATA_SOURCE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DATA_SOURCE";
			public static readonly string DATA_ENTITY = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DATA_ENTITY";
			public static readonly string DATA_ENTITY_NAME = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DATA_ENTITY_NAME";
			public static readonly string DATA_ENTITY_SOURCE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DATA_ENTITY_SOURCE";
			public static readonly string REQUIRED = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_REQUIRED";
			public static readonly string REQUIRED_FOR_VALIDATION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_REQUIRED_FOR_VALIDATION";
			/// <summary>
			/// Keys ending in _MESSAGE are separate entries from their shorter counterparts; one
			/// can be present while the other falls back to the key.
			/// </summary>
			public static readonly string RELATIVE_PERCENT_DIFFERENCE_WARNING = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_RELATIVE_PERCENT_DIFFERENCE_WARNING";
			public static readonly string RELATIVE_PERCENT_DIFFERENCE_WARNING_MESSAGE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_RELATIVE_PERCENT_DIFFERENCE_WARNING_MESSAGE";
			public static readonly string CONFIRM_TEMPLATE_REMOVAL = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CONFIRM_TEMPLATE_REMOVAL";
			public static readonly string CONFIRM_TEMPLATE_REMOVAL_MESSAGE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CONFIRM_TEMPLATE_REMOVAL_MESSAGE";
			public static readonly string RELATIVE_PERCENT_DIFFERENCE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_RELATIVE_PERCENT_DIFFERENCE";
			public static readonly string COEFFICIENT_OF_VARIATION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_COEFFICIENT_OF_VARIATION";
			public static readonly string PERCENT_RECOVERY = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_PERCENT_RECOVERY";
			public static readonly string BLANK = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BLANK";
			public static readonly string TEMPLATE_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_TEMPLATE_DESCRIPTION";
			public static readonly string STATION_ID = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_STATION_ID";
			public static readonly string STATION_ID_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_STATION_ID_DESCRIPTION";
			public static readonly string SAMPLE_ID = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SAMPLE_ID";
			public static readonly string SAMPLE_ID_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SAMPLE_ID_DESCRIPTION";
			public static readonly string SAMPLE_DATE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SAMPLE_DATE";
			public static readonly string SAMPLE_DATE_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SAMPLE_DATE_DESCRIPTION";
			public static readonly string UNITS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_UNITS";
			public static readonly string UNITS_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_UNITS_DESCRIPTION";
			public static readonly string KNOWN_BACKGROUND_LEVEL = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_KNOWN_BACKGROUND_LEVEL";
			public static readonly string KNOWN_BACKGROUND_LEVEL_DESCRIPTION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_KNOWN_BACKGROUND_LEVEL_DESCRIPTION";
			public static readonly string LAB_QUALITY_VALIDATION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_LAB_QUALITY_VALIDATION";
			public static readonly string CLOSE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CLOSE";
			public static readonly string EXPORT_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_EXPORT_RESULTS";
			public static readonly string VIEW_DUPLICATE_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_VIEW_DUPLICATE_RESULTS";
			public static readonly string VIEW_SPIKE_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_VIEW_SPIKE_RESULTS";
			public static readonly string VIEW_BLANK_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_VIEW_BLANK_RESULTS";
			/// <summary>
			/// BLANK_NON_DETECT supplies the text that the blanks validation writes into rows whose
			/// value does not exceed the detection limit, so a missing entry puts the raw key into
			/// those cells.
			/// </summary>
			public static readonly string SPIKED_CONCENTRATION = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SPIKED_CONCENTRATION";
			public static readonly string BLANK_MEASUREMENT = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BLANK_MEASUREMENT";
			public static readonly string BLANK_DETECT = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BLANK_DETECT";
			public static readonly string BLANK_NON_DETECT = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BLANK_NON_DETECT";
			public static readonly string LAB_QUALITY_VALIDATION_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_LAB_QUALITY_VALIDATION_RESULTS";
			public static readonly string ERROR_ENCOUNTERED = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_ERROR_ENCOUNTERED";
			public static readonly string ERROR_ENCOUNTERED_ASK_TO_CONTINUE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_ERROR_ENCOUNTERED_ASK_TO_CONTINUE";
			public static readonly string LAB_QUALITY_VALIDATION_WRONG_MAPPING = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_LAB_QUALITY_VALIDATION_WRONG_MAPPING";
			/// <summary>
			/// The four export keys drop the _AC_ segment that most keys carry, and three of them
			/// end differently from their field names, such as FOLDER_DOES_NOT_EXIST and
			/// UNABLE_OVERWRITE_FILE.
			/// </summary>
			public static readonly string EXPORT_REPORT_TITLE= "TELNETIA_LANGUAGE_RESOURCES_QUALITY_EXPORT_REPORTS";
			public static readonly string EXPORT_REPORT_FILE_EXISTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_EXPORT_FILE_EXISTS";
			public static readonly string EXPORT_REPORT_DIR_NOT_EXISTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_EXPORT_FOLDER_DOES_NOT_EXIST";
			public static readonly string EXPORT_REPORT_UNABLE_DEL_FILE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_EXPORT_UNABLE_OVERWRITE_FILE";

			public static readonly string CHECK_DILUTION= "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CHECK_DILUTION";
			public static readonly string DILUTION_FACTOR = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DILUTION_FACTOR";
			public static readonly string DILUTION_FACTOR_WITHIN = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DILUTION_FACTOR_WITHIN";
			/// <summary>
			/// DILUTION_SETTINGS looks up a key ending in SETTNGS; the resource entry must use that
			/// exact text.
			/// </summary>
			public static readonly string DILUTION_SETTINGS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DILUTION_SETTNGS";
			public static readonly string VIEW_DILUTION_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_VIEW_DILUTION_RESULTS";
			public static readonly string SPIKE_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_SPIKE_RESULTS";
			public static readonly string BLANK_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_BLANK_RESULTS";
			public static readonly string DUPLICATE_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DUPLICATE_RESULTS";
			public static readonly string DILUTION_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_DILUTION_RESULTS";
			public static readonly string CHECK_MDL = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CHECK_MDL";
			public static readonly string MDL = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_MDL";
			public static readonly string MDL_NOTICE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_MDL_NOTICE";
			public static readonly string MDL_SETTINGS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_MDL_SETTINGS";
			public static readonly string METHOD_NAME = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_METHOD_NAME";
			public static readonly string VIEW_MDL_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_VIEW_MDL_RESULTS";
			public static readonly string MDL_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_MDL_RESULTS";

			/// <summary>
			/// In the holding-time keys that follow, some key strings write HOLDING_TIME or HT
			/// where the field names use HOLDINGTIME or HOLDING_TIME.
			/// </summary>
			public static readonly string HOLDINGTIME = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HOLDINGTIME";
			public static readonly string HOLDINGTIME_NOTICE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HOLDINGTIME_NOTICE";
			public static readonly string HOLDINGTIME_SETTINGS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HOLDINGTIME_SETTINGS";
			public static readonly string CHECK_HOLDINGTIME = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_CHECK_HOLDINGTIME";
			public static readonly string ANALYSIS_DATE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_ANALYSIS_DATE";
			public static readonly string HOLDINGTIME_MEASUREMENT = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HOLDING_TIME_MEASUREMENT";
			public static readonly string HOLDINGTIME_STANDARD = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HOLDING_TIME_STANDARD";
			public static readonly string VIEW_HOLDING_TIME_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_VIEW_HT_RESULTS";
			public static readonly string HOLDING_TIME_RESULTS = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HT_RESULTS";
			/// <summary>
			/// WRITE_FLAGS_TO_DATABASE maps to a key ending in FLAGS_TO_DATABASE, and the
			/// WRITE_FLAGS_* keys below use the spellings REOURCES, FALG and QUALIFER in places;
			/// each must be copied exactly into the resource file.
			/// </summary>
			public static readonly string WRITE_FLAGS_TO_DATABASE = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_FLAGS_TO_DATABASE";
			public static readonly string WRITE_FLAGS_LABEL = "TELNETIA_LANGUAGE_REOURCES_QUALITY_AC_WRITING_FLAG_LABEL";
			public static readonly string WRITE_FLAGS_TEXT = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_WRITING_FALG_TEXT";
			public static readonly string WRITE_FLAGS_QUALIFIER = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_WRITING_FALG_QUALIFER";
			public static readonly string WRITE_FLAGS_OK = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_WRITING_FALG_OK";
			public static readonly string WRITE_FLAGS_CANCEL = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_WRITING_FALG_CANCEL";
			public static readonly string WRITE_FLAGS_QTY = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_WRITING_FLAG_QTY";
			public static readonly string WRITE_FLAG_FIELDS_MATCHING = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_WRITING_FLAG_FIELDS_MATCHING";
			/// <summary>
			/// The two _LONG fields map to keys ending in _LONG_TEXT.
			/// </summary>
			public static readonly string MDL_NOTICE_LONG = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_MDL_NOTICE_LONG_TEXT";
			public static readonly string HT_NOTICE_LONG = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_HT_NOTICE_LONG_TEXT";
			public static readonly string WRITE_FLAGS_SAMPLES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_WRITING_FALG_SAMPLES";

			public static readonly string MDL_STANDARD = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_AC_MDL_STANDARD";
			/// <summary>
			/// Like the export keys, this key has no _AC_ segment.
			/// </summary>
			public static readonly string WRITE_TO_DB_UNABLE_SAVE_SAMPLES = "TELNETIA_LANGUAGE_RESOURCES_QUALITY_WRITE_TO_DB_UNABLE_SAVE_SAMPLES";
		}
		#endregion
	}
}
