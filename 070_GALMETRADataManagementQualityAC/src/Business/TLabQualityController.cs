using System;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Runtime.InteropServices;

using Altova;
using Altova.Types;

using GALMETRA.DataManagement.QualityAC.Persistence;
using GALMETRA.DataManagement.QualityAC.Io;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.QualityAC.Business
{
	/// <summary>
	/// Lab Quality data controller class.
	/// </summary>
	[ComVisible(false)]
	public class TLabQualityController
	{
		#region QA/QC Flagging Work-around
		/// <summary>
		/// Shared by every instance and rebuilt at the start of each validation run, so it only
		/// holds results of the most recent run.
		/// </summary>
		public static XmlDocument m_qaqc_flag_doc = null;
		#endregion

		public delegate void SaveTemplateEventHandler(string templateName, ref string serializedTemplate);
		public event SaveTemplateEventHandler SaveTemplate;

		public delegate void TemplateRemovedEventHandler(string templateName);
		public event TemplateRemovedEventHandler TemplateRemoved;

		public delegate void TemplateSelectedEventHandler(string templateName);
		public event TemplateSelectedEventHandler TemplateSelected;

		public delegate void ValidationDoneEventHandler();
		public event ValidationDoneEventHandler ValidationDone;

		public delegate void ProgressStepEventHandler(int currentStep, int totalSteps);
		public event ProgressStepEventHandler ProgressStep;

		public delegate void ViolationFoundEventHandler(object sender, Business.Validation.TViolationFoundEvent e);
		public event ViolationFoundEventHandler ViolationFound;

		public delegate void ActivateHelpEventHandler(string helpTopic);
		public event ActivateHelpEventHandler ActivateHelp;


		#region Private Properties
		private volatile bool m_bRunning;
		private TTemplate m_lastSelectedTemplate;
		private Hashtable m_requestedOperations;
		private TMappingCollection dataMappingCollection;
		private bool dataSetValid;
		private TDataEntityDetailsCollection dataEntityDetails;
		private TDataSchema dataSchema;
		public TLabQualityDataSet labQualityDataSet;
		private System.Threading.Thread validationThread;
		private string m_result_val_name;
		private string m_chem_name_name;
		private string m_sample_id_name;
		private string m_station_name;
		#endregion

		#region TLabQualityController Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public TLabQualityController()
		{
		}
		#endregion

		#region TLabQualityController Properties
		/// <summary>
		/// Get the current template used for lab quality validation.
		/// </summary>
		public TTemplate SelectedTemplate
		{
			get{ return m_lastSelectedTemplate; }
		}

		/// <summary>
		/// This stays null until a template has been parsed successfully by SetTemplate.
		/// </summary>
		public Hashtable RequestedOperations
		{
			get{ return m_requestedOperations; }
		}

		/// <summary>
		/// Retrieve or set the data mapping collection that is used to map from hierarchical 
		/// to a tabular format.
		/// </summary>
		public TMappingCollection DataMappingCollection
		{
			get{ return dataMappingCollection; }
			set{ dataMappingCollection = value; }
		}

		/// <summary>
		/// Get or set a flag indicating whether the data set is valid for lab quality flagging.
		/// </summary>
		public bool DataSetValid
		{
			get{ return dataSetValid; }
			set{ dataSetValid = value; }
		}

		/// <summary>
		/// Retrieve details for the unexposed data entities.
		/// </summary>
		public TDataEntityDetailsCollection DataEntityDetails
		{
			get{
				if ( dataEntityDetails == null )
				{
					// The result is cached only when the config object is a
					// TDataEntityDetailsCollection. Otherwise the field stays null and the lookup
					// repeats on the next get.
					object tmp = TConfigurationSettings.GetInstance().GetConfig( "LabQuality/DataEntities" );
					dataEntityDetails = tmp as TDataEntityDetailsCollection;
				}
				return dataEntityDetails;
			}
		}


		/// <summary>
		/// Retrieve the unexposed data entity data schema sources based on the current data schema.
		/// </summary>
		public Hashtable DataEntitySources
		{
			get{
				// No data schema, no data entity sources
				if ( dataSchema == null )
				{
					// Callers must handle null here. SetDataSchema always leaves a non-null schema
					// unless its XML fails to parse.
					return null;
				}

				Hashtable dataEntitySources = new Hashtable();
				TDataSchemaField dataSchemaField;

				// Add in data schema sources
				for( int i=0; i<dataSchema.DataSchemaFieldCount; i++ )
				{
					dataSchemaField = dataSchema.GetDataSchemaFieldAt( i );
					dataEntitySources.Add( dataSchemaField.Name.ToString(), dataSchemaField );
				}

				// Add in empty entry
				dataEntitySources.Add( "", null );

				// Return the data schema sources
				return dataEntitySources;
			}
		}

		/// <summary>
		/// Get or set the Quality Code used to specify duplicate original values.
		/// </summary>
		public string DuplicateOriginalQualityCode
		{
			get{
				// The empty string marks "not yet read". ReadQualityCodes fills all eight codes at
				// once. If a key is absent from the section, the indexer gives null, so the code
				// is not read again. If the section itself is missing, the code stays empty and is
				// reread on every get.
				if ( "" == duplicateOriginalQualityCode )
				{
					ReadQualityCodes();
				}
				return duplicateOriginalQualityCode;
			}
			set{ duplicateOriginalQualityCode = value; }
		}

		/// <summary>
		/// Get or set the Quality Code used to specify duplicate measured values.
		/// </summary>
		public string DuplicateMeasuredQualityCode
		{
			get{
				if ( "" == duplicateMeasuredQualityCode )
				{
					ReadQualityCodes();
				}
				return duplicateMeasuredQualityCode;
			}
			set{ duplicateMeasuredQualityCode = value; }
		}

		/// <summary>
		/// Get or set the Quality Code used to specify spike theoretical values.
		/// </summary>
		public string SpikeTheoreticalQualityCode
		{
			get{
				if ( "" == spikeTheoreticalQualityCode )
				{
					ReadQualityCodes();
				}
				return spikeTheoreticalQualityCode;
			}
			set{ spikeTheoreticalQualityCode = value; }
		}

		/// <summary>
		/// Get or set the Quality Code used to specify spike measured values.
		/// </summary>
		public string SpikeMeasuredQualityCode
		{
			get{
				if ( "" == spikeMeasuredQualityCode )
				{
					ReadQualityCodes();
				}
				return spikeMeasuredQualityCode;
			}
			set{ spikeMeasuredQualityCode = value; }
		}

		/// <summary>
		/// Get or set the Quality Code used to specify dilution measured values.
		/// </summary>
		public string DilutionMeasuredQualityCode
		{
			get{
				if ( "" == dilutionMeasuredQualityCode )
				{
					ReadQualityCodes();
				}
				return dilutionMeasuredQualityCode;
			}
			set{ dilutionMeasuredQualityCode = value; }
		}

		/// <summary>
		/// Get or set the Quality Code used to specify MDL measured values.
		/// </summary>
		public string MDLMeasuredQualityCode
		{
			get{
				if ( "" == mdlMeasuredQualityCode )
				{
					ReadQualityCodes();
				}
				return mdlMeasuredQualityCode;
			}
			set{ mdlMeasuredQualityCode = value; }
		}

		/// <summary>
		/// Get or set the Quality Code used to specify Holdingtime measured values.
		/// </summary>
		public string HoldingTimeMeasuredQualityCode
		{
			get{
				if ( "" == holdingtimeMeasuredQualityCode )
				{
					ReadQualityCodes();
				}
				return holdingtimeMeasuredQualityCode;
			}
			set{ holdingtimeMeasuredQualityCode = value; }
		}

        /// <summary>
        /// Get or set the Quality Code used to specify blank measured values.
        /// </summary>
		public string BlankMeasuredQualityCode
		{
			get{
				if ( "" == blankMeasuredQualityCode )
				{
					ReadQualityCodes();
				}
				return blankMeasuredQualityCode;
			}
			set{ blankMeasuredQualityCode = value; }
		}
        #endregion

        #region TLabQualityController Methods
        /// <summary>
        /// Read quality code for various lab quality validation
        /// 
        /// </summary>
        private void ReadQualityCodes()
		{
			NameValueCollection qualityCodes = (NameValueCollection)TConfigurationSettings.GetInstance().
				GetConfig(LabQualityIDs.LabQualityQualityCodes);

			// With no quality code section, all codes keep their current values.
			if ( qualityCodes != null )
			{
				duplicateOriginalQualityCode	= qualityCodes["QualityCodes.Duplicates.Original"];
				duplicateMeasuredQualityCode	= qualityCodes["QualityCodes.Duplicates.Measured"];
				spikeTheoreticalQualityCode		= qualityCodes["QualityCodes.Spikes.Theoretical"];
				spikeMeasuredQualityCode		= qualityCodes["QualityCodes.Spikes.Measured"];
				blankMeasuredQualityCode		= qualityCodes["QualityCodes.Blanks.Measured"];
				dilutionMeasuredQualityCode		= qualityCodes["QualityCodes.Dilutions.Measured"];
				mdlMeasuredQualityCode			= qualityCodes["QualityCodes.MDL.Measured"];
				holdingtimeMeasuredQualityCode	= qualityCodes["QualityCodes.HoldingTime.Measured"];
			}
		}

		/// <summary>
		/// Raise the activate help system event.
		/// 
		/// </summary>
		/// <param name="helpTopic"></param>
		public void ActivateHelpSystem(string helpTopic)
		{
			if ( ActivateHelp != null )
			{
				ActivateHelp(helpTopic);
			}
		}

		/// <summary>
		/// Raise the template selected event.
		/// </summary>
		/// <param name="templateName"></param>
		public void SelectTemplate(string templateName)
		{
			if ( TemplateSelected != null )
			{
				TemplateSelected(templateName);
			}
		}

		/// <summary>
		/// Raise the remove template event.
		/// </summary>
		/// <param name="templateName"></param>
		public void RemoveTemplate(string templateName)
		{
			if ( TemplateRemoved != null )
			{
				TemplateRemoved(templateName);
			}
		}

		/// <summary>
		/// Reset the current template with a new one, populated from an XML representation
		/// of a client state.
		/// </summary>
		/// <param name="serializedTemplate"></param>
		public void SetTemplate(ref string serializedTemplate)
		{
			// The empty template leaves the requested operations from any earlier template in
			// place.
			if ( serializedTemplate == null )
			{
				Logger.LogWarning("SetTemplateSpecified template is null, using empty template");
				m_lastSelectedTemplate = new TTemplate();
				return;
			}

			try
			{
				XmlDocument templateDOM = new XmlDocument();
				XmlTextReader templateReader = new XmlTextReader(new StringReader(serializedTemplate));
				// Without a resolver, external DTDs and entities referenced by the template are
				// not fetched.
				templateReader.XmlResolver = null;

				templateDOM.Load(templateReader);
				// If Load throws, the catch below keeps the previously selected template and its
				// requested operations.
				m_lastSelectedTemplate = new TTemplate(templateDOM);
				
				//
				// Check the requested operations for the template rules
				//
				m_requestedOperations = new Hashtable();
				// All six operations are always present as false, so the unboxing casts in
				// PerformDataValidation never meet a missing key for them.
				m_requestedOperations.Add(LabQualityOperations.DUPLICATES, false);
				m_requestedOperations.Add(LabQualityOperations.SPIKES,     false);
				m_requestedOperations.Add(LabQualityOperations.BLANKS,     false);
				m_requestedOperations.Add(LabQualityOperations.DILUTION,   false);
				m_requestedOperations.Add(LabQualityOperations.MDL,        false);
				m_requestedOperations.Add(LabQualityOperations.HOLDINGTIME,false);


				string ruleID = "";
				TRule foundRule = null;
				if ( m_lastSelectedTemplate.HasRules() )
				{
					for (
						TRuleCollection.RuleEnumerator ruleEnumerator =
							new TRuleCollection.RuleEnumerator( m_lastSelectedTemplate.Rules );
						ruleEnumerator.MoveNext() ; 
						)
					{
						foundRule = ruleEnumerator.Current;

						// Rules without an ID, or with an ID not listed here, request no
						// operation.
						if ( foundRule.HasRuleID() )
						{
							ruleID = foundRule.RuleID.ToString();
							if (    LabQualityIDs.RelativePercentDifference == ruleID
								|| LabQualityIDs.CoefficientOfVariation == ruleID )
							{
								// This always sets the flag to true. Several matching rules enable
								// the check once, and a flag never goes back to false within one
								// template.
								m_requestedOperations[LabQualityOperations.DUPLICATES] = 
									(bool)m_requestedOperations[LabQualityOperations.DUPLICATES] || true;
							}
							else if ( LabQualityIDs.PercentRecovery == ruleID )
							{
								m_requestedOperations[LabQualityOperations.SPIKES] = 
									(bool)m_requestedOperations[LabQualityOperations.SPIKES] || true;
							}
							else if ( LabQualityIDs.Blank == ruleID )
							{
								m_requestedOperations[LabQualityOperations.BLANKS] = 
									(bool)m_requestedOperations[LabQualityOperations.BLANKS] || true;
							}
							else if ( LabQualityIDs.DilutionFactor == ruleID )
							{
								m_requestedOperations[LabQualityOperations.DILUTION] = 
									(bool)m_requestedOperations[LabQualityOperations.DILUTION] || true;
							}
							else if ( LabQualityIDs.MDL == ruleID )
							{
								m_requestedOperations[LabQualityOperations.MDL] = 
									(bool)m_requestedOperations[LabQualityOperations.MDL] || true;
							}
							else if ( LabQualityIDs.HoldingTime == ruleID )
							{
								m_requestedOperations[LabQualityOperations.HOLDINGTIME] = 
									(bool)m_requestedOperations[LabQualityOperations.HOLDINGTIME] || true;
							}
						}
					}
				}
			}
			catch(XmlException e)
			{
				Logger.LogWarning("SetTemplateXmlException caught: " + e.ToString());
			}
		}

		/// <summary>
		/// Create a new empty template, either with a generated name or using the name
		/// provided here.
		/// </summary>
		/// <param name="templateName"></param>
		/// <param name="template"></param>
		public void CreateTemplate(string templateName, ref TTemplate template)
		{
			if ( templateName == null )
			{
				// A generated name is the localized new-template text, an underscore and a fresh
				// GUID, so each generated name is unique.
				templateName = TResourceManager.GetInstance().GetResource(TResourceManager.LanguageResources.NEW_TEMPLATE_NAME);
				templateName += "_";
				templateName += Guid.NewGuid().ToString();
				Logger.LogWarning("CreateTemplate: No template name provided, using generated name: " + templateName);
			}

			template = new TTemplate();
			template.AddName( new SchemaString(templateName) );
			template.AddDescription( new SchemaString("") );
		}

		/// <summary>
		/// Request that this template be stored by the host.  This request can be ignored
		/// by the host application.
		/// </summary>
		/// <param name="template"></param>
		public void StoreTemplate(ref TTemplate template)
		{
			// Saving is optional for the host; with no subscriber, the request is only logged.
			if ( SaveTemplate == null )
			{
				Logger.LogWarning("StoreTemplate: No client registered to receive template save event");
				return;
			}

			if ( template == null )
			{
				Logger.LogWarning("StoreTemplate: Template to save is null, unable to save");
				return;
			}

			if ( !template.HasName() )
			{
				Logger.LogWarning("StoreTemplate: Template has no name, unable to save");
				return;
			}

			string name = template.Name.ToString();
			string serializedTemplate = null;
			XmlNode rootNode = template.getDOMNode();
			StringWriter stringWriter = new StringWriter();
			XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

			// Only the template's own DOM node is written, so the string carries no XML
			// declaration.
			rootNode.WriteTo(xmlWriter);
			serializedTemplate = stringWriter.ToString();
			Logger.LogVerbose("StoreTemplate: Requesting to save template: " + serializedTemplate);
			// The host may change the string through the ref parameter, but this method does not
			// read it back.
			SaveTemplate(name, ref serializedTemplate);
		}

		/// <summary>
		/// Reset the data schema from an XML representation back into the domain model.
		/// </summary>
		/// <param name="serializedDataSchema"></param>
		public void SetDataSchema(string serializedDataSchema)
		{
			if ( serializedDataSchema == null )
			{
				Logger.LogWarning("SetDataSchema: Serialized data schema is null");
				dataSchema = new TDataSchema();
				return;
			}

			// An empty string gets the same handling as null: a new empty schema rather than a
			// parse error.
			if ( serializedDataSchema.Length <= 0 )
			{
				Logger.LogWarning("SetDataSchema: Serialized data schema is empty");
				dataSchema = new TDataSchema();
				return;
			}

			try
			{
				Logger.LogVerbose("SetDataSchema: Setting data schema: " + serializedDataSchema);
				XmlDocument dataSchemaDOM = new XmlDocument();
				XmlTextReader dataSchemaReader = new XmlTextReader(new StringReader(serializedDataSchema));
				dataSchemaReader.XmlResolver = null;

				dataSchemaDOM.Load(dataSchemaReader);
				dataSchema = new TDataSchema(dataSchemaDOM);
			}
			catch(XmlException e)
			{
				// On a parse error, the earlier schema, possibly null, stays in place.
				Logger.LogWarning("SetDataSchema: XmlException caught: " + e);
			}
		}

		/// <summary>
		/// Retrieve the settings from the current template in a hashtable.
		/// </summary>
		/// <param name="settingsTable"></param>
		public void GetTemplateHighlightSettings(ref Hashtable settingsTable)
		{
			//
			// No template, return empty list
			//
			settingsTable = new Hashtable();

			if ( m_lastSelectedTemplate == null )
			{
				Logger.LogWarning("GetTemplateHighlightSettingsNo template selected, unable to retrieve settings");
				return;
			}

			//
			// No highlight settings, return empty list
			//
			if ( !m_lastSelectedTemplate.HasHighlightSettings() )
			{
				Logger.LogWarning("GetTemplateHighlightSettingsSelected template has no settings");
				return;
			}

			//
			// Build hashtable with key from category and value from the highlighting setting
			//
			THighlightSettingsCollection.HighlightSettingEnumerator iter =
				new THighlightSettingsCollection.HighlightSettingEnumerator(m_lastSelectedTemplate.HighlightSettings);
			string category = "";
			THighlightSettings current = null;

			while ( iter.MoveNext() )
			{
				current = iter.Current;

				// Settings without a category ID are left out. Hashtable.Add throws if two
				// settings share a category ID.
				if ( current.HasCategoryID() )
				{
					category = current.CategoryID.ToString();
					settingsTable.Add(category, current);
				}
			}
		}
		/// <summary>
		/// Set the data for the lab quality process.
		/// </summary>
		/// <param name="dataHeaders"></param>
		/// <param name="dataColumns"></param>
		/// <returns></returns>
		public bool SetData( ref object[] dataHeaders, ref object[] dataColumns )
		{
			// Ensure a data schema has been set
			if ( dataSchema == null )
			{
				Logger.LogWarning("SetData: DataSchema is null, unable to set the data");
				return false;
			}

			// Ensure valid headers
			if ( dataHeaders == null )
			{
				Logger.LogWarning("SetData: Data headers are null, unable to set the data");
				return false;
			}
			
			// Ensure valid columns
			if ( dataColumns == null )
			{
				Logger.LogWarning("SetData: Data columns are null, unable to set the data");
				return false;
			}

			// No longer valid
			DataSetValid = false;

			// Build lab quality data set
			labQualityDataSet = new TLabQualityDataSet(ref dataHeaders, ref dataColumns, DataEntitySources, DataMappingCollection);

			Logger.LogInformation("SetData: Lab quality data set built, now validating data");

			// Now validate the data
			DataSetValid = ValidateLabQualityDataSet(labQualityDataSet);

			// Not valid
			if ( !DataSetValid )
			{
				Logger.LogWarning("SetData: Data is not valid for lab quality validation");
				return false;
			}

			Logger.LogInformation("Data is valid for lab quality validation");

			// Factors are applied only after validation passes. Each SetData call builds a new
			// data set from the raw arrays, so factors are never applied twice to the same values.
			ApplyUnitConversionFactors();

			return true;
		}

		/// <summary>
		/// Validate the lab quality data set to ensure it is valid for processing.
		/// </summary>
		/// <param name="dataSet"></param>
		/// <returns></returns>
		private bool ValidateLabQualityDataSet( TLabQualityDataSet dataSet )
		{
			// No lab quality data set, not valid
			if ( dataSet == null || 
				dataSet.LabQualityDataSet == null || 
				dataSet.LabQualityDataTable == null )
			{
				Logger.LogWarning("ValidateLabQualityDataSet: Data set is invalid - null data set");
				return false;
			}

			DataColumnCollection dataColumns = dataSet.LabQualityDataTable.Columns;

			// Verify that required entities have been supplied
			foreach( TDataEntityDetail entityDetail in DataEntityDetails.DataEntityDetails )
			{
				// Required entities come from the LabQuality/DataEntities configuration and are
				// matched by exact column name.
				if ( entityDetail.IsRequired && !dataColumns.Contains(entityDetail.Name) )
				{
					Logger.LogWarning("ValidateLabQualityDataSet: Required column missing: " + entityDetail.Name);
					return false;
				}
			}

			// Verify that entities that have defaults have also been supplied
			ArrayList defaultEntities = new ArrayList();

			defaultEntities.Add( LabQualityEntities.StationIDs );
			defaultEntities.Add( LabQualityEntities.BatchIDs );
			defaultEntities.Add( LabQualityEntities.SampleIDs );
			defaultEntities.Add( LabQualityEntities.ParameterValues );
			defaultEntities.Add( LabQualityEntities.QualityCodeIDs );
			defaultEntities.Add( LabQualityEntities.DetectionLimits );
			defaultEntities.Add( LabQualityEntities.DilutionFactor );
			defaultEntities.Add( LabQualityEntities.MethodName );
			defaultEntities.Add( LabQualityEntities.SampleDates );
			defaultEntities.Add( LabQualityEntities.AnalysisDate );

			// Verify that the defaults entities are present
			foreach( string defaultEntity in defaultEntities )
			{
				// Every listed entity must also exist as a column, whatever the configuration
				// marks as required.
				if ( !dataColumns.Contains(defaultEntity) )
				{
					Logger.LogWarning("ValidateLabQualityDataSet: Required column missing: " + defaultEntity);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Apply the unit conversion factor to the unit value if a unit
		/// conversion factor is supplied.
		/// </summary>
		private void ApplyUnitConversionFactors()
		{
			// Without a factor column, parameter values are used as supplied.
			if ( labQualityDataSet.LabQualityDataTable.Columns.Contains(LabQualityEntities.UnitConversionFactors) )
			{
				double parameterValue = 0.0;
				double unitConversionFactor = 0.0;

				Logger.LogInformation("Applying unit conversion factors");

				foreach( DataRow row in labQualityDataSet.LabQualityDataTable.Rows )
				{
					try
					{
						// Converting through decimal accepts boxed numbers and numeric strings
						// alike. A DBNull value throws InvalidCastException, which is caught, so
						// that row keeps its unconverted value. Only InvalidCastException is
						// caught; any other conversion error ends the loop. For example, a value
						// of 2.5 with a factor of 1000 is stored as 2500.
						parameterValue = Convert.ToDouble( Convert.ToDecimal(row[LabQualityEntities.ParameterValues]) );
						unitConversionFactor = Convert.ToDouble( Convert.ToDecimal(row[LabQualityEntities.UnitConversionFactors]) );
						row[LabQualityEntities.ParameterValues] = new decimal( parameterValue * unitConversionFactor );
					}
					catch(InvalidCastException e)
					{
						Logger.LogWarning("ApplyUnitConversionFactors: Unable to read parameter value for unit conversion factor");
						Logger.LogWarning("ApplyUnitConversionFactors: Exception caught: " + e.Message);
					}
				}
			}
		}

		/// <summary>
		/// Start the data validation process.
		/// </summary>
		/// <returns></returns>
		public bool StartDataValidation()
		{
			if ( !DataSetValid )
			{
				Logger.LogWarning("StartDataValidation: Data set is not valid, unable to continue");
				// Even on failure, listeners get ValidationDone, raised synchronously on the
				// calling thread before false is returned.
				PerformCompleteDataValidation();
				return false;
			}

			if ( dataSchema == null )
			{
				Logger.LogWarning("StartDataValidation: Data schema is null, unable to continue");
				PerformCompleteDataValidation();
				return false;
			}

			if ( m_lastSelectedTemplate == null || m_requestedOperations == null )
			{
				Logger.LogWarning("StartDataValidation: No template selected, unable to continue");
				PerformCompleteDataValidation();
				return false;
			}

			Logger.LogInformation("StartDataValidation: Starting validation thread");
			// A new thread is created on every start, and the field keeps only the latest one for
			// StopDataValidation.
			validationThread = new System.Threading.Thread(new System.Threading.ThreadStart(PerformDataValidation));
			validationThread.Start();

			return true;
		}

		/// <summary>
		/// Stop the data validation process.
		/// </summary>
		public void StopDataValidation()
		{
			if ( validationThread != null && validationThread.IsAlive )
			{
				Logger.LogInformation("StopDataValidation: Aborting validation thread");
				// Abort raises ThreadAbortException inside PerformDataValidation, which is caught
				// there and triggers the rollback. Completion is still reported on the validation
				// thread, not here.
				validationThread.Abort();
			}
		}

		/// <summary>
		/// Executes the validation thread.
		/// </summary>
		private void PerformDataValidation()
		{
            #region QA/QC Flagging Work-around
            // The flag document starts fresh on each run as a root element with one empty Data
            // child.
            m_qaqc_flag_doc = null;
            m_qaqc_flag_doc = new XmlDocument();
            string validation_doc_string = "<?xml version='1.0'?><root/>";
            m_qaqc_flag_doc.LoadXml(validation_doc_string);
            XmlElement me = (XmlElement)m_qaqc_flag_doc.CreateElement("Data");
            m_qaqc_flag_doc.DocumentElement.AppendChild(me);

            #region Logging config file flag
            XmlDocument temp_doc = new XmlDocument();
            // The root element of the logging configuration file is handed to the MDL and
            // holding-time strategies. This load runs before the try block, so if it throws,
            // IsRunning is never set and ValidationDone is not raised.
            temp_doc.Load(TLoggingManager.m_config_file_ref);
            XmlElement config_ele = temp_doc.DocumentElement;
            #endregion

            #endregion

            // This is set before the try block so the finally block always clears it, even when
            // the run is aborted.
            IsRunning = true;

			try
			{
				//
				// Build validation strategies
				//
				Business.Validation.TLabQualityValidationEngine validationEngine =
					new Business.Validation.TLabQualityValidationEngine();

				if ( (bool)m_requestedOperations[LabQualityOperations.DUPLICATES] )
				{
					Logger.LogInformation("PerformDataValidation: Adding duplicates validation");
					validationEngine.ValidationStrategies.Add( new Business.Validation.TLabQualityDuplicatesValidationStrategy(
						DuplicateOriginalQualityCode, DuplicateMeasuredQualityCode) );
				}

				if ( (bool)m_requestedOperations[LabQualityOperations.SPIKES] )
				{
					Logger.LogInformation("PerformDataValidation: Adding spikes validation");
					validationEngine.ValidationStrategies.Add( new Business.Validation.TLabQualitySpikesValidationStrategy(
						SpikeTheoreticalQualityCode, SpikeMeasuredQualityCode) );
				}

				if ( (bool)m_requestedOperations[LabQualityOperations.BLANKS] )
				{
					Logger.LogInformation("PerformDataValidation: Adding blanks validation");
					validationEngine.ValidationStrategies.Add( new Business.Validation.TLabQualityBlanksValidationStrategy(
						this.BlankMeasuredQualityCode) );
				}

				if ( (bool)m_requestedOperations[LabQualityOperations.DILUTION] )
				{
					Logger.LogInformation("PerformDataValidation: Adding dilutions validation");
					validationEngine.ValidationStrategies.Add( new Business.Validation.TLabQualityDilutionsValidationStrategy(
						this.DilutionMeasuredQualityCode) );
				}

                if ((bool)m_requestedOperations[LabQualityOperations.MDL])
                {
                    Logger.LogInformation("PerformDataValidation: Adding MDL validation");
                    validationEngine.ValidationStrategies.Add(new Business.Validation.TLabQualityMDLValidationStrategy(
                        this.MDLMeasuredQualityCode, config_ele));
                }

                if ((bool)m_requestedOperations[LabQualityOperations.HOLDINGTIME])
                {
                    Logger.LogInformation("PerformDataValidation: Adding HT validation");
                    validationEngine.ValidationStrategies.Add(new Business.Validation.TLabQualityHTValidationStrategy(
                        this.HoldingTimeMeasuredQualityCode, config_ele));
                }

                // Both handlers are raised on the validation thread. They are forwarded
                // unmarshalled, so UI subscribers must invoke onto their own thread.
                validationEngine.ProgressStep += new Business.Validation.TLabQualityValidationEngine.ProgressStepEventHandler( validationEngine_ProgressStep );
				validationEngine.ViolationFound += new Business.Validation.TLabQualityValidationEngine.ViolationFoundEventHandler( validationEngine_ViolationFound );
				validationEngine.PerformLabQualityValidation(ref labQualityDataSet, ref m_lastSelectedTemplate);
			}
			catch(System.Threading.ThreadAbortException)
			{
				Logger.LogWarning("PerformDataValidation: Validation aborted, rolling back any results");
				// Partial edits made before the abort are rolled back here. This must run before
				// the finally block, because PerformCompleteDataValidation calls AcceptChanges,
				// after which RejectChanges can no longer undo them.
				labQualityDataSet.LabQualityDataTable.RejectChanges();
			}
			finally
			{
				Logger.LogInformation("PerformDataValidation: Validation completed");
				// Runs after success, after an abort and after any other exception, so listeners
				// always get ValidationDone once the thread ends.
				PerformCompleteDataValidation();
				IsRunning = false;
			}
		}

		/// <summary>
		/// Callback event for the progress step update event.
		/// </summary>
		/// <param name="currentStep"></param>
		/// <param name="totalSteps"></param>
		private void validationEngine_ProgressStep(int currentStep, int totalSteps)
		{
			if ( ProgressStep != null )
			{
				ProgressStep(currentStep, totalSteps);
			}
		}

		/// <summary>
		/// Callback event for the violation found event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void validationEngine_ViolationFound(object sender, Business.Validation.TViolationFoundEvent e)
		{
			if ( ViolationFound != null )
			{
				ViolationFound(sender, e);
			}
		}

		/// <summary>
		/// Executes complete data validation.
		/// </summary>
		private void PerformCompleteDataValidation()
		{
			if ( labQualityDataSet != null && labQualityDataSet.LabQualityDataTable != null )
			{
				DataTable dataTable = labQualityDataSet.LabQualityDataTable;

                //
                // Accept any changes to the data set
                //
                dataTable.AcceptChanges();

				//
				// Make columns read-only
				//
				foreach( DataColumn column in dataTable.Columns )
				{
					column.ReadOnly = true;
				}
			}
			
            
            if ( this.ValidationDone != null )
			{
				// Back to calling thread if control
				if ( this.ValidationDone.Target is System.Windows.Forms.Control )
				{
					System.Windows.Forms.Control controlInvoke = (System.Windows.Forms.Control)this.ValidationDone.Target;
					// BeginInvoke posts the call to the control's UI thread and returns without
					// waiting.
					controlInvoke.BeginInvoke( this.ValidationDone );
				}
				else
				{
					// Raise event on this thread
					this.ValidationDone();
				}
			}
		}

		#endregion

        #region Private Properties
        /// <summary>
        /// Stores the Result Value column name
        /// </summary>
        public string ResultValName
        {
            get { return m_result_val_name; }
            set { m_result_val_name = value; }
        }
        /// <summary>
        /// Stores the Chemical Name column name
        /// </summary>
        public string ChemName
        {
            get { return m_chem_name_name; }
            set { m_chem_name_name = value; }
        }
        /// <summary>
        /// Stores the Sample Id column name
        /// </summary>
        public string SampleIDName
        {
            get { return m_sample_id_name; }
            set { m_sample_id_name = value; }
        }
        /// <summary>
        /// Stores the Station Name column name
        /// </summary>
        public string StationName
        {
            get { return m_station_name; }
            set { m_station_name = value; }
        }

        /// <summary>
        /// Retrieve running status
        /// </summary>
        public bool IsRunning
        {
            // Written only by the validation thread method and read by callers on other threads.
            get; private set;
        }

        /// <summary>
        /// Ids used for lab quality flags.
        /// </summary>
        [ComVisible(false)]
		public class LabQualityIDs
		{
			//
			// Lab Quality categories
			//
			public static readonly string Duplicate				= "LabQuality.Duplicates";
			public static readonly string Spike						= "LabQuality.Spikes";
			public static readonly string Blank						= "LabQuality.Blanks";

			//
			// Lab Quality rules
			//
			public static readonly string RelativePercentDifference = "LabQuality.Duplicates.RelativePercentDifference";
			public static readonly string CoefficientOfVariation	= "LabQuality.Duplicates.CoefficientOfVariation";
			public static readonly string PercentRecovery			= "LabQuality.Spikes.PercentRecovery";

			//
			// Configuration sections
			//
			public static readonly string LabQuality				= "LabQuality";
			public static readonly string LabQualityDefaults		= "LabQuality/Defaults";
			public static readonly string LabQualityQualityCodes	= "LabQuality/QualityCodes";
			public static readonly string LabQualityResultPrecisions = "LabQuality/ResultPrecisions";
			public static readonly string LabQualityDataSources		= "LabQuality/DataSources";

			//
			// Configuration check IDs
			//
			public static readonly string Dilution					= "LabQuality.Dilutions";
			public static readonly string DilutionFactor			= "LabQuality.Dilutions.DilutionFactor";
			public static readonly string MDL						= "LabQuality.MDL";
			public static readonly string HoldingTime				= "LabQuality.HoldingTime";
		}

		/// <summary>
		/// Internal enumeration of data entities.
		/// </summary>
		[ComVisible(false)]
		public class LabQualityEntities
		{
			public static readonly string StationIDs = "StationIDs";
			public static readonly string BatchIDs = "BatchIDs";
			public static readonly string SampleIDs = "SampleIDs";
			public static readonly string SampleDates = "SampleDates";
			public static readonly string ParameterNames = "ParameterNames";
			public static readonly string ParameterValues = "ParameterValues";
			public static readonly string ParameterIDs = "ParameterIDs";
			public static readonly string Units = "Units";
			public static readonly string UnitConversionFactors = "UnitConversionFactors";
			public static readonly string QualityCodeIDs = "QualityCodeIDs";
			public static readonly string DetectionLimits = "DetectionLimits";
            public static readonly string DilutionFactor = "DilutionFactor";
			public static readonly string MethodName = "MethodName";
			public static readonly string AnalysisDate = "AnalysisDate";
		}

		/// <summary>
		/// Internal enumeration of data entities suggested schema names.
		/// </summary>
		[ComVisible(false)]
		public class LabQualityEntitiesSuggestions
		{
			/// <summary>
			/// These are only suggested schema field names for mapping each entity; nothing here
			/// enforces them.
			/// </summary>
			public static readonly string StationIDsSuggestion				= "name";
			public static readonly string BatchIDsSuggestion				= "batch_id";
			public static readonly string SampleIDsSuggestion				= "sample_id";
			public static readonly string SampleDatesSuggestion				= "sample_date";
			public static readonly string ParameterNamesSuggestion			= "chemical_name";
			public static readonly string ParameterValuesSuggestion			= "result_value";
			public static readonly string UnitsSuggestion					= "result_unit";
			public static readonly string UnitConversionFactorsSuggestion	= "unit_conversion_factors";
			public static readonly string QualityCodeIDsSuggestion			= "quality_code";
			public static readonly string DetectionLimitsSuggestion			= "detection_limit";
            public static readonly string DilutionFactorSuggestion			= "dilution_factor";
			public static readonly string MethodNameSuggestion				= "method_name";
			public static readonly string AnalysisDateSuggestion			= "analysis_date";
		}

		/// <summary>
		/// Operations that may be executed during data validation.
		/// </summary>
		[ComVisible(false)]
		public enum LabQualityOperations {NONE, DUPLICATES, SPIKES, BLANKS, DILUTION, MDL, HOLDINGTIME };

		//
		// Local variables that hold the values read from the configuration
		// file.
		//
		private string duplicateOriginalQualityCode = "";
		private string duplicateMeasuredQualityCode = "";
		private string spikeTheoreticalQualityCode = "";
		private string spikeMeasuredQualityCode = "";
		private string dilutionMeasuredQualityCode = "";
		private string mdlMeasuredQualityCode = "";
		private string holdingtimeMeasuredQualityCode = "";
		private string blankMeasuredQualityCode = "";
    #endregion
	
	}
}
