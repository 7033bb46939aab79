using System;
using System.IO;
using System.Xml;
using System.Collections;
using Telnetia.Aoc.Storage;
using telnetia.aoc.Shared;
using Altova.Types;
using telnetia.aoc.business.configuration;
using telnetia.aoc.business.internacionalization;
using Telnetia.Aoc.Units;
using Telnetia.Serialization;
using ArraySerialization = Telnetia.Serialization.ArraySerialization;

namespace telnetia.aoc.business
{
	/// <summary>
	/// The main controller of Tao Chart Designer
	/// </summary>
	public class TaoDesignController
	{//v1.1
		public delegate void GetTemplateListEvent( enPlotTypes plotType );
		public delegate void SetTemplateListEvent( string[] TemplateName, string[] TemplateList, int DefaultTemplateIndex );
		public delegate void OnShowQueryEvent( string[] QueryList );
		public delegate void OnSchemaNeededEvent( enPlotTypes type );
		public delegate void OnSavePlotTemplateEvent( string serialized_template );
		public delegate void OnSavePlotPageDesignerEvent( string serialized_plotpage );
		public delegate void OnSaveAsPlotPageDesignerEvent( string serialized_plotpage );
		public delegate void OnExportPlotPageDesignerEvent( string serialized_plotpage, XmlDocument doc );
		public delegate void OnTemplateChangedEvent();
		public delegate void OnPlotPageChangeNameEvent( string NewPlotPageName );

		///////////////////////////////
		// s I N G L E T O N

		private static TaoDesignController instance = new TaoDesignController();

		public static TaoDesignController Instance
		{
			get
			{
				if( null == instance.m_chart_document )
				{
					instance.m_chart_document = TAoStorageFactory.Create();
				}
				return instance;
			}
		}

		public static void Reset()
		{
			instance = new TaoDesignController();
		}

		// e n d   o f   S i n g l e t o n
		///////////////////////////////////

		/// <summary>
		/// storage document used to load serialized plot templates
		/// </summary>
		private AOChartingStorageDoc m_chart_document;

		/// <summary>
		/// root of the current design
		/// </summary>
		private AocType root;

		/// <summary>
		/// When a new plot is added without defualt template (no template has been selected 
		/// in the template catalog) a default template must be used. To support this, there is
		/// a method for setting up a default template. If no defualt template is selected this
		/// variable is set to an empty string.
		/// </summary>
		private string DefaultTemplate="";


		/// <summary>
		/// number of plot pages in this document
		/// </summary>
		private int PlotPageCounter=-1;

		/// <summary>
		/// index of current plot page
		/// </summary>
		private int CurrentPlotPage=-1;

		/// <summary>
		///	number of plot trmplates in this plot page
		/// </summary>
		private int PlotTemplateCounter=0;

		/// <summary>
		///	index of current plot template
		/// </summary>
		private int CurrentPlotTemplate=-1;


		/// <summary>
		/// hashtable of datasources (PlotTypeSchemas)
		///	PlotTypeSchemas 
		/// </summary>
		private Hashtable taoSchemaCollection=new Hashtable();

		/// <summary>
		/// default constructor
		/// </summary>
		private TaoDesignController()
		{
			string unit_list_path = "";
			unitConverter = new UnitConverter();
			unitConverter.Initialize(unit_list_path,"Units_List");
		}

		/// <summary>
		/// dispachee the Get Template List Event /// calls the designer class
		/// </summary>
		public event GetTemplateListEvent OnGetTemplateList;
		/// <summary>
		/// dispachee the Set Template List Event /// calls the designer class
		/// </summary>
		public event SetTemplateListEvent OnSetTemplateList;
		/// <summary>
		/// dispachee the Show Query Event
		/// </summary>
		public event OnShowQueryEvent OnShowQuery;
		/// <summary>
		/// dispachee the Schema Needed Event
		/// </summary>
		public event OnSchemaNeededEvent OnSchemaNeeded;
		/// <summary>
		/// dispachee the Save Plot Template Event
		/// </summary>
		public event OnSavePlotTemplateEvent OnSavePlotTemplate;
		/// <summary>
		/// dispachee the Save Plot Page Designer Event
		/// </summary>
		public event OnSavePlotPageDesignerEvent OnSavePlotPageDesigner;
		/// <summary>
		/// dispachee the Save As Plot Page Designer Event
		/// </summary>
		public event OnSaveAsPlotPageDesignerEvent OnSaveAsPlotPageDesigner;
		/// <summary>
		/// dispachee the Export Plot Page Designer Event
		/// </summary>
		public event OnExportPlotPageDesignerEvent OnExportPlotPageDesigner;
		/// <summary>
		/// dispachee the Template Changed Event
		/// </summary>
		public event OnTemplateChangedEvent OnTemplateChanged;
		/// <summary>
		/// dispachee the Change plot page name event/ Calls Designer
		/// </summary>
		public event OnPlotPageChangeNameEvent OnPlotPageChangeName;

	#region Plot Page Methods
	
		/// <summary>
		/// creates a new AocType for designing a chart
		/// </summary>
		/// <param name="name">Specifies a name for the new design</param>
		/// <returns>AocType with a new design</returns>
		public AocType CreatePlotPageDesign(string name)
		{
			try
			{
				root = TAoStorageFactory.GetRoot( m_chart_document );

				AoPlotPageType plotPage = new AoPlotPageType();
				plotPage.AddAoPageSettings(GetDefaultPageSettings(name));
				plotPage.AddAoPlots(new AoPlotsType());
				
				//Set root plot pages
				root.AddAoPlotPage( plotPage );
				PlotPageCounter = 0;
				CurrentPlotPage = PlotPageCounter;

				PlotTemplateCounter = 0;
				CurrentPlotTemplate = -1;
				
				//updating grid
				if( OnGetTemplateList != null )
					OnGetTemplateList( enPlotTypes.PlotTypeDefault );
				return root;
			}
			catch( Exception e )
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorCreatePlotPageDesigner",e.Message);
			}
		}

		/// <summary>
		/// opens a serialized AocType and returns a AocType in order to get the plot pages. 
		/// </summary>
		/// <param name="serialized_template">serialized new design string</param>
		/// <param name="name">Specifies a name for the new design</param>
		/// <returns>an AocType of the design</returns>
		public AocType OpenPlotPageDesign(string serialized_template, string name)
		{
			try
			{
				//create the xml document
				XmlDocument docAux = new XmlDocument();
				docAux.LoadXml(serialized_template);
				root = new AocType( docAux );

				if(!root.AoPlotPage.HasAoPageSettings())
					root.AoPlotPage.AddAoPageSettings(GetDefaultPageSettings(name));

				PlotPageCounter = root.GetAoPlotPageCount();
				CurrentPlotPage = 0;

				PlotTemplateCounter = root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotCount();
				CurrentPlotTemplate = PlotTemplateCounter > 0 ? 0 : -1;

				AoPlotPageType aplot_page = null ;
				TAoPlotTemplate aplot_template = null ;

				for (int i=0; i < root.GetAoPlotPageCount(); i++)
				{
					aplot_page = root.GetAoPlotPageAt( i );
					for(int j=0; j<aplot_page.AoPlots.GetAoPlotCount(); ++ j)
					{
						aplot_template = aplot_page.AoPlots.GetAoPlotAt( j );
						ConvertPlotTemplateVersion( ref aplot_template );
						aplot_page.AoPlots.ReplaceAoPlotAt( aplot_template, j );
					}
				}

				//updating grid
				if( OnGetTemplateList != null )
					OnGetTemplateList( enPlotTypes.PlotTypeDefault );

				if( HasPlot() && OnSchemaNeeded != null )
					OnSchemaNeeded( enPlotTypes.PlotTypeDefault );

				return root;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorOpenPlotPageDesigner",e.Message);
			}
		}
	
		/// <summary>
		/// saves the plot page as a specific design
		/// </summary>
		public void SaveAsPlotPageDesigner()
		{
			try
			{
				if(OnSaveAsPlotPageDesigner != null )
					OnSaveAsPlotPageDesigner(root.getDOMNode().OuterXml);
			}
			catch(Exception e)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingAsPlotPageDesigner",e.Message);
			}
		}

		/// <summary>
		/// saves the plot page design
		/// </summary>
		public void SavePlotPageDesigner()
		{
			try
			{
				if( OnSavePlotPageDesigner != null )
					OnSavePlotPageDesigner( root.getDOMNode().OuterXml );
			}
			catch(Exception e)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingPlotPageDesigner",e.Message);
			}
		}

	#region Settings

		/// <summary>
		/// Sets new design's name
		/// </summary>
		/// <param name="PlotPageName">Specifies a name for the new design</param>
		public void SetNewPlotPageName(string PlotPageName)
		{
			PlotPageSettings pSet = GetPlotPageSettings();
			pSet.Name = PlotPageName;
			SetPlotPageSettings(pSet);

			if(OnPlotPageChangeName!=null)
				OnPlotPageChangeName(PlotPageName);
		}

		/// <summary>
		/// exports the plot page as a document xml containing the method settingd and the animation data
		/// </summary>
		public void ExportPlotPageDocument()
		{
			try
			{
				TAoPlotData aoPlotDataHandler = new TAoPlotData();
				string serialized_plotpage = root.getDOMNode().OuterXml;
				XmlDocument retDoc = new XmlDocument();
				retDoc.LoadXml( serialized_plotpage );

				AocType aochartingDoc = new AocType( retDoc );

				while( aochartingDoc.GetAoDataCount() > 0 )
					aochartingDoc.RemoveAoData();
				aochartingDoc.AddAoData( new AoDataType() ) ;

				int data_id_cnt = 0;
				if( aochartingDoc.HasAoPlotPage() )
				{
					AoPlotPageDataType aPlotPageData = null ;
					AoPlotDataType aPlotData = null ;
					TAoPlotTemplate aPlotTemplate = null ;
					foreach( AoPlotPageType aPlotPage in aochartingDoc.MyAoPlotPages )
					{
						//creates a new AoPlotPageData for each plot page, set the 
						aPlotPageData = new AoPlotPageDataType();
						aochartingDoc.AoData.AddAoPlotPageData( aPlotPageData );
					
						if( aPlotPage.HasAoPlots() )
						{
							foreach( AoPlotsType aPlots in aPlotPage.MyAoPlotss )
							{//creates a new AoPlotData for each plot, set the plot animation type to this AoPlotData
								aPlotData = new AoPlotDataType();
								aPlotPageData.AddAoPlotData( aPlotData );

								if( aPlots.HasAoPlot() && aPlots.AoPlot.HasAoSrcSchema() )
								{
									foreach( TAoPlot plot in TaoViewController.Instance.Plots )
									{
										aPlotTemplate = plot.PlotTemplate;
										object[,] M = plot.PlotData.GetData();
										TAoSeriesData aoSeriesData = new TAoSeriesData();
										aoSeriesData.AddId( new SchemaString(
											System.Convert.ToString( data_id_cnt++ ) ) );
										aoSeriesData.AddDesignId( aPlotTemplate.Id );
										string sBase64 = ArraySerialization.TBase64Serializer.Object2DArrayToString( M );

										aoSeriesData.AddAoVArray( new SchemaBase64Binary( sBase64 ) );
										aPlotData.AddAoSeriesData( aoSeriesData );
									}
								}
							}
						}
					}
				}

				if( OnExportPlotPageDesigner != null )
					OnExportPlotPageDesigner( aochartingDoc.getDOMNode().OuterXml, retDoc );
			}
			catch(Exception e)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorExportingPlotPageDesigner",e.Message);
			}
		}

		private AoSrcSchemaType GetQuerySchema(string queryName)
		{
			AoSrcSchemaType ret = null;

			try
			{
				PlotTypeSchemas types = GetQueries();
				string[] queryNames = types.SchemasNames;
				IList queryList = types.Schemas;

				for( int i = 0 ; i < queryList.Count ; i++)
				{
					if( queryNames[i].Equals(queryName) )
					{
						ret = (AoSrcSchemaType) queryList[i];
						i = queryList.Count;
					}
				}
			}
			catch( Exception e )
			{
				throw e;
			}

			return ret;
		}

		public void UpdatePlotSrcSchema( string QueryName )
		{
			try
			{
				AoSrcSchemaType asst = GetQuerySchema( QueryName );

				if( root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).HasAoSrcSchema() )
					root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).ReplaceAoSrcSchemaAt ( asst, 0 ) ;
				else
					root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).AddAoSrcSchema( asst ) ;
			}
			catch( AquaChartingException ace ) 
			{
				throw ace;
			}
			catch( Exception e ) 
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorUpdatingPlotSchema",e.Message);
			}
		}

		public bool SavePlotAsTemplate()
		{
			bool ret = false;

			try
			{
				if( root.GetAoPlotPageAt( CurrentPlotPage ).AoPlots.HasAoPlot() )
				{
					if( CurrentPlotTemplate < 0  )
						throw new AquaChartingException("designer.taoPlotDesigner.PlotNotSelected");

                    TAoPlotTemplate apt = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate);
                    string sTxt = apt.getDOMNode().OuterXml;
					DefaultTemplate = sTxt;
					if( OnSavePlotTemplate != null )
					{
						OnSavePlotTemplate( sTxt );
					}

					ret = true;
				}

				return ret;
			}
			catch( AquaChartingException ace )
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("business.taoDesignerController.ErrorSavingPlotTemplate",e.Message);
			}
		}

	#endregion

	#endregion

	#region Plot Methods

		/// <summary>
		/// defines the defualt plot template for the design
		/// </summary>
		/// <param name="defaultPlotTemplate">Specifies the defualt template string</param>
		public void SetDefaultPlotTemplate(string defaultPlotTemplate)
		{
			DefaultTemplate = defaultPlotTemplate;
		}
	
		/// <summary>
		/// set the current selected plot
		/// </summary>
		/// <param name="i">plot index</param>
		public void SetCurrentPlot(int i)
		{
			try
			{
				CurrentPlotTemplate=i;
			}
			catch( AquaChartingException ace )
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorSettingCurrentPlot",e.Message);
			}			
		}

		/// <summary>
		/// set the current selected plot
		/// </summary>
		/// <param name="plotName">plot name/id</param>
		public void SetCurrentPlot(string plotName)
		{
			try
			{
				int i=0;
				bool found=false;
				AoPlotsType plots = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots;
				for(;i<plots.AoPlotCount && !found ; ++i)
				{
					if( plotName.Equals( root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(i).Id.Value ) )
					{
						found=true;
						SetCurrentPlot(i);
					}
				}

				if( !found )
				{
					throw new AquaChartingException("Business.TaoDesignController.ErrorPlotNotFound");
				}
			}
			catch( AquaChartingException ace )
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorSettingCurrentPlot",e.Message);
			}
			
		}

		/// <summary>
		/// changes the current plot design Name
		/// </summary>
		/// <param name="NewPlotName">Specifies the new template name</param>
		public void ChangePlotName(string NewPlotName)
		{
			root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate).ReplaceIdAt(new SchemaString(NewPlotName),0);
		}

		/// <summary>
		/// removes the current plot template
		/// </summary>
		public void RemovePlotTemplate()
		{
			try
			{
				RemovePlotTemplate(CurrentPlotTemplate);
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorRemovingPlotTemplate",e.Message);
			}
		}
	
		/// <summary>
		/// removes a plot template
		/// </summary>
		public void RemovePlotTemplate(int index)
		{
			try
			{
				if( root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().HasAoPlot() )
				{
					root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().RemoveAoPlotAt(index);

					TaoViewController.Instance.Plots.RemoveAt( index );

					CurrentPlotTemplate--;
					PlotTemplateCounter--;
				}
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorRemovingPlotTemplate",e.Message);
			}	
		}

		/// <summary>
		/// removes the plot page
		/// </summary>
		public void RemovePlotPageDesigner()
		{
			try
			{
				if( root.HasAoPlotPage() )
				{
					root.RemoveAoPlotPage();

					CurrentPlotTemplate = 0;
					PlotTemplateCounter = 0;
				}
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorRemovingPlotTemplate",e.Message);
			}	
		}

	
		/// <summary>
		/// add a new plot to the current plot page
		/// </summary>
		/// <param name="plotType">Specifies the plot type</param>
		/// <param name="template">Specifies the template of the plot type</param>
		/// <param name="PlotName">Specifies the plot name</param>
		public void AddNewPlot(enPlotTypes plotType, string template, string PlotName)
		{
			try
			{
				TAoPlotTemplate plotTemplate = GeneratePlot(plotType, template);
				if(!PlotNameExists(PlotName))
					plotTemplate.AddId(new SchemaString(PlotName));
				else
					throw new AquaChartingException("Business.TaoDesignController.PlotNameAlreadyExist");
 
				finalizeAddPlot( plotTemplate );

		    }
		    catch(AquaChartingException ace)
		    {
			    throw ace;
		    }
		    catch(Exception e)
		    {
			    throw new AquaChartingException("Business.TaoDesignController.ErrorRemovingPlotTemplate",e.Message);
		    }

		}

		/// <summary>
		/// sets the current plots settings
		/// </summary>
		/// <param name="sett">Specifies the class with settings to ve serialized and inserted into the doc</param>
		/// <param name="plotName">Specifies the plot name</param>
		public void SetPlotSettings(PlotSettings sett, string plotName)
		{
			SetPlotSettings(sett, GetPlotIndexByName(plotName));
		}

		/// <summary>
		/// sets the current plots settings
		/// </summary>
		/// <param name="sett">Specifies the class with settings to ve serialized and inserted into the doc</param>
		public void SetPlotSettings(PlotSettings sett)
		{
			try
			{
				if(CurrentPlotTemplate>=0)
				{
					string str_settings = ArraySerialization.
						TBase64Serializer.ObjectToString( sett );		
					root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate).AoPlotSettings.AoSettingsItems.ReplaceItemAt(new SchemaString(str_settings),0);       
				}
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.SettingPlotSettings",e.Message);
			}
		}

		/// <summary>
		/// sets the current plots settings
		/// </summary>
		/// <param name="sett">Specifies the class with settings to ve serialized and inserted into the doc</param>
		/// <param name="PlotTemplateIndex">Specifies the plot index</param>
		public void SetPlotSettings(PlotSettings sett, int PlotTemplateIndex)
		{
			try
			{
				string str_settings = ArraySerialization.
					TBase64Serializer.ObjectToString( sett );		
				root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(PlotTemplateIndex).AoPlotSettings.AoSettingsItems.ReplaceItemAt(new SchemaString(str_settings),0);       
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.SettingPlotSettings",e.Message);
			}
		}
        public void SetNdFactor(string ndFact)
        {
            try
            {
                root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate).AoPlotSettings.AoSettingsItems.ReplaceItemAt(new SchemaString(ndFact), 1);
            }
            catch (Exception e)
            {
                throw new AquaChartingException("Business.TaoDesignController.SettingNdFactor", e.Message);
            }
        }

        public static void SetProperty(string propertyName, TAoSeriesSettings settings, object obj)
        {
            if (!settings.HasAoSettingsItems())
                throw new NullReferenceException("Property " + propertyName + " not found");
            
            string str_settings = ArraySerialization.TBase64Serializer.ObjectToString(obj);
            AoSettingsItemsType ai = settings.GetAoSettingsItems();
            bool found = false;
            for (int i = 0; i < ai.GetItemCount(); i++)
            {
                if (ai.GetItemAt(i).Name.Value == propertyName)
                {
                    ai.GetItemAt(i).Value2.Value = str_settings;
                    found = true;
                }

            }
            if (!found)
                throw new NullReferenceException("Property " + propertyName + " not found");

        }

        public static void CreateProperty(string PropertyName, TAoSeriesSettings settings, object obj)
        {
            string str_settings = ArraySerialization.TBase64Serializer.ObjectToString(obj);

            if (!settings.HasAoSettingsItems())
            {
                AoSettingsItemsType ai = new AoSettingsItemsType();
                ItemType it = new ItemType();
                it.AddName(new SchemaString(PropertyName));
                it.AddValue2(new SchemaString(str_settings));
                ai.AddItem(it);
                settings.AddAoSettingsItems(ai);
            }
            else
            {

                AoSettingsItemsType ai = settings.GetAoSettingsItems();
                bool found = false;
                for (int i = 0; i < ai.GetItemCount(); i++)
                {
                    if (ai.GetItemAt(i).Name.Value == PropertyName)
                    {
                        ai.GetItemAt(i).ReplaceValue2At(new SchemaString(str_settings), 0);
                        found = true;
                        break;
                    }

                }
                if (!found)
                {
                    ItemType it = new ItemType();
                    it.AddName(new SchemaString(PropertyName));
                    it.AddValue2(new SchemaString(str_settings));
                    ai.AddItem(it);
                }

            }
        }


        public static string GetNdFactor(TAoPlotTemplate plotTemplate)
        {
            string nd = "";

            int count = 0;

            try
            {
                count = plotTemplate.AoPlotSettings.AoSettingsItems.GetItemCount();
                if (count > 1)
                {
                    nd = plotTemplate.AoPlotSettings.AoSettingsItems.GetItemAt(1).Value;
                    return nd;
                }
            }
            catch (Exception e)
            {
                throw new AquaChartingException("Business.TaoDesignController.GettingPlotSettings", e.Message);
            }

            return nd;
        }

		/// <summary>
		/// gets a named property from the series settings
		/// </summary>
		/// <returns>Returns the property value, or null if not found.</returns>
		public static object GetProperty(string PropertyName, TAoSeriesSettings settings, string assemblyFileName)
		{
			if(!settings.HasAoSettingsItems())
				return null;

			object property = null;			
			AoSettingsItemsType ai = settings.GetAoSettingsItems();
			for (int i = 0; i < ai.GetItemCount(); i++)
			{
                if (ai.GetItemAt(i).Name.Value == PropertyName)
                {
                    try
                    {
                        property = ArraySerialization.TBase64Serializer.StringToObject(ai.GetItemAt(i).Value2.Value);
                    }
                    catch (System.Runtime.Serialization.SerializationException)
                    {
                        property = DeserializeOldType(ai.GetItemAt(i).Value2.Value,Configuration.PastVersionsFolder,assemblyFileName);
                    }
                }

			}

			return property;
		}

		/// <summary>
		/// gets the current plot settings
		/// </summary>
		/// <returns>Returns the PlotSettings.</returns>
		public PlotSettings GetPlotSettings()
		{
			PlotSettings pSettings = null;
			string str_settings="";
			
			try
			{
				if( CurrentPlotPage>=0 && CurrentPlotPage<root.GetAoPlotPageCount() 
					&& CurrentPlotTemplate>=0 
					&& CurrentPlotTemplate<root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotCount())
				{
					str_settings = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate).AoPlotSettings.AoSettingsItems.Item.Value ;
					pSettings = (PlotSettings)ArraySerialization.TBase64Serializer.
						StringToObject( str_settings );

					if(!double.IsNaN(pSettings.LeftAxis.AxisMaxValue))
						pSettings.LeftAxis.AxisAutoMaxValue = pSettings.LeftAxis.AxisMaxValue;
					if(!double.IsNaN(pSettings.LeftAxis.AxisMinValue))
						pSettings.LeftAxis.AxisAutoMinValue = pSettings.LeftAxis.AxisMinValue;
					
					if(!double.IsNaN(pSettings.BottomAxis.AxisMaxValue))
						pSettings.BottomAxis.AxisAutoMaxValue = pSettings.BottomAxis.AxisMaxValue;
					if(!double.IsNaN(pSettings.BottomAxis.AxisMinValue))
						pSettings.BottomAxis.AxisAutoMinValue = pSettings.BottomAxis.AxisMinValue;
				}
			}
            catch (System.Runtime.Serialization.SerializationException)
            {
				try
				{
                    pSettings = (PlotSettings)DeserializeOldType(str_settings, Configuration.PastVersionsFolder, "telnetia.aoc.business.dll");

					if(!double.IsNaN(pSettings.LeftAxis.AxisMaxValue))
						pSettings.LeftAxis.AxisAutoMaxValue = pSettings.LeftAxis.AxisMaxValue;
					if(!double.IsNaN(pSettings.LeftAxis.AxisMinValue))
						pSettings.LeftAxis.AxisAutoMinValue = pSettings.LeftAxis.AxisMinValue;
					
					if(!double.IsNaN(pSettings.BottomAxis.AxisMaxValue))
						pSettings.BottomAxis.AxisAutoMaxValue = pSettings.BottomAxis.AxisMaxValue;
					if(!double.IsNaN(pSettings.BottomAxis.AxisMinValue))
						pSettings.BottomAxis.AxisAutoMinValue = pSettings.BottomAxis.AxisMinValue;
				}
				catch(Exception e)
				{
					throw new AquaChartingException("Business.TaoDesignController.GettingPlotSettings",e.Message);
				}
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.GettingPlotSettings",e.Message);
			}

			return pSettings;
		}

        /// <summary>
        /// used to create the object with older aochart customer classes.
        /// When further aochart versions are created, the
        /// client methods used in serialization must be moved to 
        /// aochartx.client.xxx where "x" is one of released version (for 
        /// exemple,  move PlotSettings and all its dependencies to
        /// aownnn.client.tao.controls) "yyy" is the intercalations of "."
        /// Configuration.PlotSettingsDeserializeType has
        /// an example of definition of type.
        /// </summary>
        /// <param name="serializedObj">the object to deserialize</param>
        /// <param name="dllsPath">the dlls path to search for the specified version 
        /// types (aochartx.client.tao, where x is the version)</param>
        /// <param name="assemblyFileName">the assembly name aochartx.client.tao.dll</param>
        /// <returns>an instance with the object according to version - an instance 
        /// of PlotSettingsx, where x is the version of aochartx.client.tao being used</returns>
        public static object DeserializeOldType(string serializedObj, string dllsPath, string assemblyFileName)
		{
            try
            {
                object obj = null;
                string UniversalPath = Directory.GetCurrentDirectory() + @"\TempFile.ser";
                string[] aArgs = { dllsPath, assemblyFileName, serializedObj, UniversalPath };
                AppDomainSetup setup = new AppDomainSetup();
                setup.ApplicationBase = dllsPath;
                System.Security.Policy.Evidence evidence = new System.Security.Policy.Evidence();
                AppDomain domain = AppDomain.CreateDomain("NewApplicationDomain", null, setup);
                try
                {
                    domain.ExecuteAssembly(dllsPath + @"\TypeVersionsConverter.exe", null, aArgs);
                }
                catch (Exception ex)
                {
                    throw new AquaChartingException("business.TaoDesignController.ErrorConvertingPrevVersion",
                        "Error executing TypeVersionsConverter.exe", ex);
                }
                AppDomain.Unload(domain);
                try
                {
                    StreamReader fstr_in = File.OpenText(UniversalPath);
                    serializedObj = fstr_in.ReadToEnd();
                    fstr_in.Close();
                    obj =
                        ArraySerialization.TBase64Serializer.StringToObject(serializedObj);
                }
                catch (Exception ex)
                {
                    throw new AquaChartingException("business.TaoDesignController.ErrorConvertingPrevVersion",
                        "Error reading out/deserializing temporary file", ex);
                }

                return obj;
            }
            catch (Exception e)
            {
                throw e;
            }
		}

        public Telnetia.Aoc.Units.UnitConverter unitConverter;

		/// <summary>
		/// gets the plot settings of a specified plot
		/// </summary>
		/// <param name="index">Specifies the index of the plot</param>
		/// <returns>Returns the PlotSettings.</returns>
		public PlotSettings GetPlotSettings(int index)
		{
			PlotSettings pSettings = null;
			string str_settings="";
			try
			{
				str_settings = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(index).AoPlotSettings.AoSettingsItems.Item.Value ;
				pSettings = (PlotSettings)ArraySerialization.TBase64Serializer.
					StringToObject( str_settings );
			}
            catch (System.Runtime.Serialization.SerializationException e)
            {
				try
				{
                    pSettings = (PlotSettings)DeserializeOldType(str_settings, Configuration.PastVersionsFolder, "telnetia.aoc.business.dll");
				}
				catch(Exception)
				{
					throw new AquaChartingException("Business.TaoDesignController.GettingPlotSettings",e.Message);
				}
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.GettingPlotSettings",e.Message);
			}

			return pSettings;
		}

		/// <summary>
		/// finalizes the addition of a new plot
		/// </summary>
		/// <param name="plot_template">Specifies the plot template to add</param>
		private void finalizeAddPlot( TAoPlotTemplate plot_template )
		{
			try
			{	
				//Register the plot
				PlotTemplateCounter++;
				CurrentPlotTemplate = PlotTemplateCounter - 1;

				//insert the Plot template
				root.GetAoPlotPage().GetAoPlots().AddAoPlot( plot_template );

				//add plot to the controller
				TaoViewController.Instance.AddPlot( plot_template );
				//creates and adds a new plot settings to the plot
				if(!plot_template.HasAoPlotSettings())
					plot_template.AddAoPlotSettings( GetDefaultPlotSettings( plot_template.Id.Value ) ) ;
				else
				{
					PlotSettings plSettings = GetPlotSettings();
					plSettings.PlotName = plot_template.Id.Value;
					plSettings.PlotTitle = plot_template.Id.Value;
					SetPlotSettings(plSettings);
				}

				//checks if the schema was loaded
				enPlotTypes plotType =
					(enPlotTypes)((SchemaLong) plot_template.AoPlotType).Value;
				if( !taoSchemaCollection.ContainsKey( plotType ) )
					if( OnSchemaNeeded != null )
						OnSchemaNeeded( plotType );
			}
			catch( Exception e)
			{
				//unregisters the plot template in case of error
				PlotTemplateCounter--;
				CurrentPlotTemplate = PlotTemplateCounter - 1;

				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddPlot",e.Message);
			}
		}

		/// <summary>
		/// adds a new plot and uses the current default template.
		/// Until a plot template has been selected, the default template
		/// is null. In this version, a grid is selected by default just
		/// to help. Thus, when switching to plot page design, in case
		/// there is no not selected templte, then the defualt is inserted.
		/// </summary>
		/// <param name="pType">Specifies the plot type to add</param>
		/// <returns>Returns the plot name.</returns>
		public string AddNewDefaultPlot( enPlotTypes pType )
		{
			if( DefaultTemplate.Equals("") )
				throw new AquaChartingException("Business.TaoDesingController.DefaultTemplateNotSpecified");

			try 
			{
				XmlDocument tempDoc = new XmlDocument();
				tempDoc.LoadXml(DefaultTemplate);
				TAoPlotTemplate apNewPlot = new TAoPlotTemplate( tempDoc );

				ValidateTemplate( ref apNewPlot );
				string plotName = GetValidPlotTemplateName();

				if( apNewPlot.HasId() )
					apNewPlot.ReplaceIdAt( new SchemaString( plotName ), 0 );
				else
					apNewPlot.AddId( new SchemaString( plotName ) );

				finalizeAddPlot( apNewPlot );

				return plotName;
			}
			catch (Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorAddDefaultPlotPage",e.Message);
			}
		}

		/// <summary>
		/// adds a new default plot settings
		/// </summary>
		/// <param name="name">Specifies the plot name</param>
		/// <returns>Returns the plot settings with default setting.</returns>
		private TAoPlotSettings GetDefaultPlotSettings(string name)
		{
			TAoPlotSettings pSettings = new TAoPlotSettings();
			
			try
			{
					string str_settings = ArraySerialization.
						TBase64Serializer.ObjectToString( new PlotSettings(name) );		
					pSettings.AddAoSettingsItems(new TStringList2());
					pSettings.AoSettingsItems.AddItem(new SchemaString(str_settings));
					pSettings.AoSettingsItems.AddItem(new SchemaString(""));//ND factor

					return pSettings;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.GettingPlotPageSettings",e.Message);
			}
		}

		/// <summary>
		/// adds a new default settings
		/// </summary>
		/// <param name="name">Specifies the plot page name</param>
		/// <returns>Returns the page settings with default setting.</returns>
		private TAoPageSettings GetDefaultPageSettings(string name)
		{
			try
			{
				string str_settings = ArraySerialization.
					TBase64Serializer.ObjectToString( new PlotPageSettings(name) );		
					
				TAoPageSettings pSettings = new TAoPageSettings();
				pSettings.AddAoSettingsItems(new TStringList2());
				pSettings.AoSettingsItems.AddItem(new SchemaString(str_settings));

				return pSettings;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// creates a new empty plot template of the specified type
		/// </summary>
		/// <param name="pType">Specifies the type of the plot</param>
		/// <returns>Tao Plot Template with the target schema of the plot type</returns>
		private TAoPlotTemplate NewEmptyPlot(enPlotTypes pType)
		{
			try
			{
				TAoPlotTemplate plotTemplate = new TAoPlotTemplate();
				AoPlotTypeType plotTypeNode = new AoPlotTypeType( new SchemaLong( (long)pType ) );
				plotTemplate.AddAoPlotType( plotTypeNode );

				TAoPlotSchema plotSchema = root.AoPlotTypes.PlotSchema;
				AoTgtSchemaType tgtSchema = new AoTgtSchemaType();
				tgtSchema.AddCaption( plotSchema.Caption );
				tgtSchema.AddDescription( plotSchema.Description );
				tgtSchema.AddPlotType( plotSchema.PlotType );
				for( int i=0; i<plotSchema.AoPlotColumnCount; ++i )
					tgtSchema.AddAoPlotColumn( plotSchema.GetAoPlotColumnAt(i) );

				plotTemplate.AddAoTgtSchema( tgtSchema );

				return plotTemplate;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorAddNewEmptyPlot",e.Message);
			}
		}

		/// <summary>
		/// creates a plot (the serialized template if one was specified or a new)
		/// </summary>
		/// <param name="pType">Specifies the type of the plot</param>
		/// <param name="template">Specifies the serialized template if there is one</param>
		/// <returns>Tao Plot Template for method insertion into viewer</returns>
		private TAoPlotTemplate GeneratePlot(enPlotTypes pType, string template)
		{
			try
			{
				TAoPlotTemplate plotTemplate;
				if (template=="")
				{
					plotTemplate = NewEmptyPlot(pType);
				}
				else
				{
					XmlNode xml = m_chart_document.LoadFromString(template);
					plotTemplate = new TAoPlotTemplate( xml );
				}

				return plotTemplate;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGeneratePlot",e.Message);
			}			
		}

		/// <summary>
		/// clears the plot type collection and current design data
		/// </summary>
		public void Clear()
		{
			DefaultTemplate="";
			root = null;

			PlotPageCounter=-1;
			CurrentPlotPage=-1;

			PlotTemplateCounter=0;
			CurrentPlotTemplate=-1;
				
			taoSchemaCollection = new Hashtable();
		}

		/// <summary>
		/// Retorna o próximo nome válido para a plotagem.
		/// </summary>
		/// <returns>Retorna o próximo nome válido.</returns>
		private string GetValidPlotTemplateName()
		{
			try
			{
				int num = 2;
				string plotName = "Plot1";
				while( PlotNameExists(plotName) || plotName.Equals("") )
				{
					plotName = "Plot" + num++;
				}

				return plotName;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingValidPlotName",e.Message);
			}
		}

		public bool PlotNameExists( string name, int currentPlotIndex )
		{
			bool ret = false;

			if( currentPlotIndex!=CurrentPlotTemplate )
				ret = PlotNameExists(name);

			return ret;
		}

		/// <summary>
		/// verifies if the plot name allready exists in the current plot page
		/// </summary>
		/// <param name="name">Specifies the plot name to verify</param>
		/// <returns>Returns true if the plot name exists</returns>
		public bool PlotNameExists( string name )
		{
			try
			{

				AoPlotsType plotCol = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots;
				int count = plotCol.AoPlotCount;
				int i = 0;
                bool ret = false;

				for( ; i < count && !ret; i++ )
				{
					if( plotCol.GetAoPlotAt(i).Id.Value.Equals(name) )
						ret = true;
				}

				return ret;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorVerifiedNameExist",e.Message);
			}
		}

		/// <summary>
		/// dispachee the defualt template list and the current defualt
		/// </summary>
		/// <param name="TemplateName">Specifies the list of names to be displayed in the chose box</param>
		/// <param name="TemplateList">Specifies the list of templates to be used in the chose box related</param>
		/// <param name="DefaultTemplateIndex">Specifies the currently selected template in the chose box</param>
		public void SetTemplateList( string[] TemplateName, string[] TemplateList, int DefaultTemplateIndex )
		{
			try
			{
				DefaultTemplate = TemplateList[ DefaultTemplateIndex ];
				if(OnSetTemplateList!=null )
					OnSetTemplateList( TemplateName, TemplateList, DefaultTemplateIndex );
			}
			catch(AquaChartingException e)
			{
				throw e;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorSettingTemplateList",e.Message);
			}
		}


		/// <summary>
		/// validates the current plot
		/// </summary>
		/// <returns>returns true if the plots was successfully validated</returns>
		public bool ValidateTemplate()
		{
			if( !HasPlot() )
				return true;

			TAoPlotTemplate plot = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate);
			if( ValidateTemplate( ref plot ) ) //Validate the plot
			{
				root.GetAoPlotPageAt( CurrentPlotPage).AoPlots.ReplaceAoPlotAt( plot, CurrentPlotTemplate ) ;
				TaoViewController.Instance.ReplacePlot( plot, CurrentPlotTemplate ) ;
				return true; 
			}
			else
				return false;
		}

		/// <summary>
		/// validates the current plot
		/// </summary>
		/// <returns>returns true if the plots was successfully validated</returns>
		public bool ValidateTemplate(ref TAoPlotTemplate PlotToBeValidated)
		{
			try
			{
				bool valid = true;

				ConvertPlotTemplateVersion( ref PlotToBeValidated );

				if( !root.GetAoPlotPageAt( CurrentPlotPage).AoPlots.HasAoPlot() )
					return valid;

				if( !PlotToBeValidated.HasAoSrcSchema() )
					return valid;

				AoPlotsType plotCol = root.GetAoPlotPageAt( CurrentPlotPage).AoPlots;
				ValidateMandatoryFields();

				string name = "";
				if( CurrentPlotTemplate >= 0 )
					name = root.GetAoPlotPageAt( CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).Id.Value;

				if( plotCol.AoPlotCount==1 && PlotToBeValidated.Id.Value.Equals(name) )
					return valid;

				if( plotCol.GetAoPlotCount()>0 ) 
				{
					for(int i=0;i<plotCol.AoPlotCount && valid!=false ;++i)
						if( plotCol.GetAoPlotAt(i).HasAoSrcSchema() )
							valid = ComparePlotGroupings( plotCol.GetAoPlotAt(i), PlotToBeValidated );
				}

				return valid;
			}
			catch(AquaChartingException ace)
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorValidatingTemplate",e.Message);
			}
		}

        private void ConvertPlotTemplateVersion( ref TAoPlotTemplate plotTemplate )
        {
			AoTgtSchemaType PlotSchema = plotTemplate.AoTgtSchema;
			foreach( TAoPlotColumn column in PlotSchema.MyAoPlotColumns )
			{
				if( column.Name.Value.Equals( "Criteria" ) )
					return;
			}

			TAoPlotColumn newColumn = new TAoPlotColumn();

			newColumn.AddName( new SchemaString( "Criteria" ) );
			newColumn.InsertCaptionAt( new SchemaString( "Classification" ), 0 );
			newColumn.AddType2( new SchemaString( "xs:double" ) );

			PlotSchema.AddAoPlotColumn( newColumn );
        }

		/// <summary>
		/// validates the page settings for the plots
		/// </summary>
		/// <param name="nCols">Specifies the number of columns</param>
		/// <param name="nLines">Specifies the number of lines</param>
		/// <returns>Returns true if the page configuration is ok</returns>
		public bool ValidatePageSettings( int nCols, int nLines )
		{
			bool ret = true;

			int plotCount;

			try
			{
				plotCount = root.AoPlotPage.AoPlots.AoPlotCount;
			}
			catch(Exception)
			{
				return true;
			}

			if( (nCols*nLines) < plotCount ) ret = false;
			
			return ret;
		}

		/// <summary>
		/// gets the index of a plot by its name
		/// </summary>
		/// <param name="Name">Specifies the name of the plot to be found</param>
		public int GetPlotIndexByName( string Name ) 
		{
			IList plots = TaoViewController.Instance.Plots;
			int count = plots.Count;
			int index = -1;
			for( int i=0; i<count; ++i)
			{
				if( ((TAoPlot) plots[i]).Name.Equals(Name) )
				{
					index = i;
					i = count ;
				}
			}

			return index;
		}

		/// <summary>
		/// gets the name of the current plot template
		/// </summary>
		public string GetCurrentPlotTemplateName()
		{
			if( CurrentPlotTemplate > -1 )
				return root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate).Id.Value;
			else
				return "";
		}

		/// <summary>
		/// Checks if the plot grouping for two plots are identical
		/// </summary>
		/// <param name="Plot">Specify the current plot</param>
		/// <param name="NewPlot">Specify the new plot</param>
		/// <returns>Returns true if the plot groupings are identical</returns>
		private bool ComparePlotGroupings( TAoPlotTemplate Plot, TAoPlotTemplate NewPlot )
		{
			try
			{
				string current_plot_grouping = GetPlotGroupingColumns( Plot );
				string new_plot_grouping = GetPlotGroupingColumns( NewPlot );

				return current_plot_grouping.Equals( new_plot_grouping );
			}
			catch(AquaChartingException ace)
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorComparingPlotGrouping",e.Message);
			}
		}

		/// <summary>
		/// adds a Caption to a specific aoplotColumn
		/// </summary>
		/// <param name="caption">Specify the caption to the inserted</param>
		public void AddAoColumnCaption( int AoColumnIndex, SchemaString caption )
		{
			root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).
				GetAoSrcSchema().GetAoColumnAt( AoColumnIndex ).InsertCaptionAt( caption, 0 );
		}

		/// <summary>
		/// requests the schema for the plot type of the current plot
		/// </summary>
		public void MakeMapping()
		{
			try
			{
				long plotType = ( ( SchemaLong ) root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).GetAoPlotType() ).
					Value ;

				if( OnSchemaNeeded != null )
					OnSchemaNeeded( (enPlotTypes)plotType );
			}
			catch(AquaChartingException ace)
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorMakingMapping",e.Message);
			}
		}

		/// <summary>
		/// gets the query schemas for the current plot
		/// </summary>
		public PlotTypeSchemas GetQueries () 
		{
			return (PlotTypeSchemas) taoSchemaCollection[ GetPlotType() ];
		}
	
		/// <summary>
		/// gets the plot type for the current plot
		/// </summary>
		public enPlotTypes GetPlotType()
		{
			enPlotTypes ptype = enPlotTypes.PlotTypeDefault;
			if( HasPlot() )
				ptype = (enPlotTypes) ( (SchemaLong) root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).AoPlotType ).Value;
			return ptype;
		}

		/// <summary>
		/// adds a query schema for a plot type
		/// </summary>
		/// <param name="query_names">Specifies the query names</param>
		/// <param name="serialized_src_schema">Specifies the src schemas as serialized strings</param>
		public void AddSchemas( string[] query_names, string[] serialized_src_schema ) 
		{
			try
			{
				AOChartingStorageDoc storage_doc = new AOChartingStorageDoc();
				XmlNode auxNode;
				AoSrcSchemaType asst;
				IList xsc = new ArrayList();
				int i;
				for ( i=0; i < serialized_src_schema.Length; i++ )
				{
					auxNode = storage_doc.LoadFromString( serialized_src_schema [i] );
					asst = new AoSrcSchemaType(auxNode);
					xsc.Add( asst );
				}

				enPlotTypes ptype = (enPlotTypes) ( (SchemaLong) root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).AoPlotType ).Value ;

				PlotTypeSchemas query_collection = new PlotTypeSchemas( ptype, xsc, query_names );

				if( !taoSchemaCollection.ContainsKey( ptype) )
					taoSchemaCollection.Add( ptype, query_collection );
				else
					taoSchemaCollection[ptype] = query_collection;

				if( OnShowQuery != null )
					OnShowQuery( query_names );
			}
			catch(AquaChartingException ace)
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorAddingSchemas",e.Message);
			}
		}

		/// <summary>
		/// sets the mapping between a SrcName and a TGtName and inserts the "true" value for plot
		/// grouping or series grouping. This method allows one to select multiple columns as source ones.
		/// </summary>
		/// <param name="SrcName">Specifies the source name</param>
		/// <param name="TgtName">Specifies the Target Name</param>
		private void SetMapTo ( string SrcName, string TgtName ) 
		{
			try
			{
				//Verifies if this SrcColumn is in the selected Schemacol
				TAoColumn SrcCol = GetAoColumnByName( SrcName );
		
				if ( (null == SrcCol) || SrcName.Equals("") ) return;

				SchemaString SrcStr = new SchemaString( SrcName );
				SchemaString TgtStr = new SchemaString( TgtName );
                
				MapToType mtt = new MapToType();
				mtt.AddSrcName( SrcStr );
				mtt.AddTgtName( TgtStr );
				
				SrcCol.AddMapTo(mtt);

				if ( TgtName.Equals( "Plot Grouping" ) )
				{
					if ( SrcCol.HasIsPlotGrouping() )				
						SrcCol.InsertIsPlotGroupingAt ( new SchemaBoolean (true), 0);
					else
						SrcCol.AddIsPlotGrouping ( new SchemaBoolean (true) );
				}

				if ( TgtName.Equals( "Series Grouping" ) )
				{
					if ( SrcCol.HasIsSeriesGouping() )				
						SrcCol.InsertIsSeriesGoupingAt ( new SchemaBoolean (true), 0);
					else
						SrcCol.AddIsSeriesGouping ( new SchemaBoolean (true) );
				}
			}
			catch( Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorSetMapTo",e.Message);
			}
		}

		/// <summary>
		/// removes a mappeing choice for a specific plot column
		/// </summary>
		/// <param name="PlotColumnName">Specifies the plotColumnName</param>
		private void RemoveMapTo(string PlotColumnName)
		{
			try
			{
				TAoSchema2.AoColumnCollection aCol = root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).GetAoSrcSchema().MyAoColumns;
				int MapToCount=0;

				foreach( TAoColumn col in aCol )
				{
					MapToCount = col.GetMapToCount();
					for(int j=0;j < MapToCount ;j++ )
						if( col.GetMapToAt(j).GetTgtName().Value.Equals(PlotColumnName) )
						{
							col.RemoveMapToAt(j);
							j--;
							MapToCount--;
						}
				}
			}
			catch( Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorRemovingMapTo",e.Message);
			}
		}

		/// <summary>
		/// sets a plot grouping choice for a specific plot column taking 
		/// into account the columns selected in the Src Schema.
		/// </summary>
		/// <param name="MapColumns">Specifies the list of MapColumns</param>
		/// <param name="AoColumnList"> Specifies the aoColumns</param>
		private void SetMapToPlotGrouping(IList MapColumns, IList AoColumnList)
		{
			for(int i=0; i<MapColumns.Count; ++i )
			{
				TAoColumn column = root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).GetAoSrcSchema().
					GetAoColumnAt( GetColumnIndex( MapColumns[i].ToString(), AoColumnList ) );
				if( column.HasIsPlotGrouping() )
					column.RemoveIsPlotGrouping();
				column.InsertIsPlotGroupingAt(new SchemaBoolean(true),0);
			}
		}

		/// <summary>
		/// sets a series grouping choice for a specific plot column taking 
		/// into account the columns selected in the Src Schema.
		/// </summary>
		/// <param name="MapColumns">Specifies the list of MapColumns</param>
		/// <param name="AoColumnList"> Specifies the aoColumns</param>
		private void SetMapToSeriesGrouping(IList MapColumns, IList AoColumnList)
		{
			for(int i=0; i<MapColumns.Count; ++i )
			{
				TAoColumn column = root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).GetAoSrcSchema().GetAoColumnAt(  GetColumnIndex( MapColumns[i].ToString(), AoColumnList ) );
				if( column.HasIsSeriesGouping() )
					column.RemoveIsSeriesGouping();
				
				column.InsertIsSeriesGoupingAt(new SchemaBoolean(true),0);
			}
		}

		/// <summary>
		/// removes a plot grouping
		/// </summary>
		private void RemoveMapToPlotGrouping(IList AoColumnList)
		{
			AoSrcSchemaType SrcSchema = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).AoSrcSchema;
			for( int i=0; i<AoColumnList.Count ; ++i)
			{
				TAoColumn column = root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).
					GetAoSrcSchema().GetAoColumnAt( GetColumnIndex( ((TAoColumn) AoColumnList[i]).Name.Value, AoColumnList ) );

				if( column.HasIsPlotGrouping() )
					column.InsertIsPlotGroupingAt(new SchemaBoolean(false),0);
				else
					column.AddIsPlotGrouping(new SchemaBoolean(false));
			}
		}

		/// <summary>
		/// removes all mappings
		/// </summary>
		public void RemoveAllMapTo()
		{
            if (root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate).HasAoSrcSchema())
                root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt(CurrentPlotTemplate).RemoveAoSrcSchema();
		}



		/// <summary>
		/// removes a series grouping
		/// </summary>
		private void RemoveMapToSeriesGrouping(IList AoColumnList)
		{
			AoSrcSchemaType SrcSchema = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).AoSrcSchema;
			for( int i=0; i<AoColumnList.Count ; ++i)
			{
				TAoColumn column = root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).
					GetAoSrcSchema().GetAoColumnAt( GetColumnIndex( ((TAoColumn) AoColumnList[i]).Name.Value, AoColumnList ) );

				if( column.HasIsSeriesGouping() )
					column.InsertIsSeriesGoupingAt(new SchemaBoolean(false),0);
				else
					column.AddIsSeriesGouping(new SchemaBoolean(false));
			}
		}

		/// <summary>
		/// sets a mapping between a plot and source columns
		/// </summary>
		/// <param name="TgtName">Specifies the plotColumn</param>
		/// <param name="srcName">Specifies the source column</param>
		public void SetColumn(string TgtName, string srcName) 
		{
			try
			{
				RemoveMapTo(TgtName);
				SetMapTo(srcName, TgtName);
			}
			catch( AquaChartingException ace )
			{
				throw ace;
			}
			catch( Exception e )
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorSetMapTo",e.Message);
			}
		}

		/// <summary>
		/// sets a mapping between a plot and source columns
		/// </summary>
		/// <param name="PlotColumnName">Specifies the plotColumn</param>
		/// <param name="MapColumns">Specifies the source columns</param>
		public void SetColumn(string PlotColumnName, IList MapColumns) 
		{
			try
			{
				RemoveMapTo(PlotColumnName);

				//SetMapTo
				for(int i=0; i<MapColumns.Count; ++i )
				{
					string SrcName = MapColumns[i].ToString();
					string TgtName = PlotColumnName;
					SetMapTo( SrcName, TgtName );
				}
			}
			catch( AquaChartingException ace )
			{
				throw ace;
			}
			catch( Exception e )
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorSetMapTo",e.Message);
			}
		}

		/// <summary>
		/// sets a mapping between a plot grouping or series plot and source columns
		/// </summary>
		/// <param name="IsPlotGrouping">Specifies if is plot grouping or not</param>
		/// <param name="MapColumns">Specifies the source columns</param>
		/// <param name="AoColumnList">Specifies the list of plot columns</param>
		public void SetColumn( bool IsPlotGrouping, IList MapColumns, IList AoColumnList ) 
		{
			try
			{
				if(IsPlotGrouping)
				{
					RemoveMapToPlotGrouping( AoColumnList );
					SetMapToPlotGrouping( MapColumns , AoColumnList );
				}
				else
				{
					RemoveMapToSeriesGrouping(AoColumnList);
					SetMapToSeriesGrouping(MapColumns, AoColumnList);
				}
			}
			catch( AquaChartingException ace )
			{
				throw ace;
			}
			catch( Exception e )
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorSetMapTo",e.Message);
			}
		}

		/// <summary>
		/// check if there is an existing plot template for the current plot page
		/// </summary>
		/// <returns>Returns true if there is a plot</returns>
		public bool HasPlot()
		{
			try
			{
				return CurrentPlotTemplate>=0;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingPlot",e.Message);
			}
		}	

		/// <summary>
		/// check if the current Plot is mapped
		/// </summary>
		/// <returns>Returns true if the current plot is mapped</returns>
		public bool IsCurrentPlotMapped()
		{
			try
			{
				bool ret = false;
				int i=0;
				if( CurrentPlotTemplate >= 0 )
				{
					TAoPlotTemplate plotTemplate = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate );
					if( plotTemplate.HasAoSrcSchema() )
						for(;i<plotTemplate.AoSrcSchema.GetAoColumnCount() && !ret ; i++ )
							if( plotTemplate.AoSrcSchema.GetAoColumnAt(i).HasMapTo() )
								ret = true;
				}
				return ret;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorVerifyingCurrentPlot",e.Message);
			}
		}

		/// <summary>
		/// set the Category and Id cat for the xaxis for this plot.
		/// </summary>
		/// <param name="Category">Specifies the category of the scale</param>
		/// <param name="unit">Specifies the unit of the scale</param>
		public void SetCategory( string Category, string unit ) 
		{
			if( !HasPlot() ) return;

			UnitConverter.TE_Units uc = UnitConverter.CreateKnownUnitByCaption( Category, unit, 1.0 );


			TAoPlotSchema PlotSchema = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).AoTgtSchema;
			for( int i=0; i<PlotSchema.AoPlotColumnCount; ++ i)
			{
				if( PlotSchema.GetAoPlotColumnAt(i).Name.Value.Equals("Units") )
				{
					TAoPlotColumn x = PlotSchema.GetAoPlotColumnAt(i);

					if( x.HasCategories() )
                        x.RemoveCategories();
					x.InsertCategoriesAt( new TNCNameList( new SchemaString( uc.SerializedCategories ) ), 0 );

					if( x.HasIds() )
						x.RemoveIds();
					x.InsertIdsAt( new TIntegerList( Convert.ToString(uc.SerializedIds) ), 0 );

                    x.InsertPowersAt(new TDoubleList(Convert.ToString(uc.SerializedPowers)), 0);
				}
			}
		}

		/// <summary>
		/// set the description and conversion coefficient of the units column for this plot.
		/// </summary>
		/// <param name="Caption">Specifies the description of the conversion</param>
		/// <param name="Factor">Specifies the conversion factor</param>
		public void SetColumnFactorUnitConversion( string Caption, double Factor ) 
		{
			if( !HasPlot() ) return;
			
			TAoPlotSchema PlotSchema = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).AoTgtSchema;
			for( int i=0; i<PlotSchema.AoPlotColumnCount; ++ i)
			{
				if( PlotSchema.GetAoPlotColumnAt(i).Name.Value.Equals("Units") )
				{
					TAoPlotColumn x = PlotSchema.GetAoPlotColumnAt(i);

					if( Caption.Equals("") && Factor.Equals(double.NaN) )
					{
						x.RemoveDescription();
					}
					else
						if( x.HasDescription() )
							x.ReplaceDescriptionAt( new SchemaString(Caption), 0 );
						else
							x.AddDescription( new SchemaString(Caption) );
											
					if( Factor.Equals(double.NaN) )
					{
						x.RemoveCoefficient();
					}
					else
						if( x.HasCoefficient() )
							x.ReplaceCoefficientAt( new SchemaDecimal(Factor), 0 );
						else
							x.AddCoefficient( new SchemaDecimal(Factor) );
				}
			}
		}

		/// <summary>
		/// gets an AoPlotColumn name based on its caption
		/// </summary>
		/// <param name="ColumnCaption">Specifies the collumn caption</param>
		/// <returns>Returns the column name.</returns>
		public string GetColumnName(string ColumnCaption)
		{
			try
			{
				IList aoPlotColumns = GetAoPlotColumnList();
				for(int i=0; i< aoPlotColumns.Count; ++i)
				{
					if(((TAoPlotColumn)aoPlotColumns[i]).Caption.ToString().Equals(ColumnCaption ))
						return ((TAoPlotColumn)aoPlotColumns[i]).Name.Value;
				}
				return null;
			}
			catch(AquaChartingException ace)
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingPlotColumnByName",e.Message);
			}
		}

		/// <summary>
		/// gets the current PlotTemplate index
		/// </summary>
		/// <returns>Returns the current plot template index.</returns>
		public int GetCurrentPlotTemplate()
		{
			try
			{
				return CurrentPlotTemplate;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingCurrentPlotTemplate",e.Message);
			}
		}

		/// <summary>
		/// gets the current TAoPlotTemplate object
		/// </summary>
		/// <returns>Returns the current plot template.</returns>
		public TAoPlotTemplate GetTAoPlotTemplate()
		{
			if( CurrentPlotPage >= 0 && CurrentPlotPage<root.GetAoPlotPageCount() 
				&& CurrentPlotTemplate>=0 
				&& CurrentPlotTemplate<root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotCount())
			{
				return root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate );
			}
			return null;
		}

		/// <summary>
		/// gets an AoPlotColumn based on its name
		/// </summary>
		/// <param name="name">Specifies the collumn name</param>
		/// <returns>Returns the AoPlotColumn.</returns>
		public TAoPlotColumn GetPlotColumnByName(string name)
		{
			try
			{
				IList aoColumns = GetAoPlotColumnList();
				for(int i=0; i < aoColumns.Count; ++i)
				{
					if(((TAoPlotColumn)aoColumns[i]).Name.ToString().Equals(name ))
						return (TAoPlotColumn)aoColumns[i];
				}
				return null;
			}
			catch(AquaChartingException ace)
			{
				throw ace;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingPlotColumnByName",e.Message);
			}
		}

		
		/// <summary>
		/// Gets the index of the list where the ColumnName was found
		/// </summary>
		/// <param name="ColumnName">Specifies the Column Name </param>
		/// <param name="AoColumnList">Specifies the column list </param>
		/// <returns>Returns the index in the List of the specified column</returns>
		private int GetColumnIndex(string ColumnName, IList AoColumnList)
		{
			try
			{
				for(int i=0; i<AoColumnList.Count; ++i)
				{
					if(((TAoColumn)AoColumnList[i]).Name.ToString().Equals(ColumnName))
						return i;
				}
				return -1;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingColumnIndex",e.Message);
			}
		}

		/// <summary>
		/// retrieves the arrays of mappings for a plot
		/// </summary>
		/// <param name="PlotIndex">Specifies the index of the plot to be queried</param>
		/// <returns>Returns matrix with column captions in the firt column and source column as the second.</returns>
		public string[,] GetMappingOfPlot(int PlotIndex)
		{
			try
			{
				if( ! HasPlot() || ! root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( PlotIndex ).HasAoSrcSchema() )
					return null;

				//Select the PlotColumnNames from the schema
				AoTgtSchemaType tgtSchema = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( PlotIndex ).AoTgtSchema;
				AoSrcSchemaType srcSchema = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( PlotIndex ).AoSrcSchema;

				string tgt_cols="";
				string plotGrouping="", seriesGrouping="";

				int unitStart = 0;
				int unitCol = 0;
				TAoPlotColumn PlotColumn;
				TAoColumn SrcColumn;
				string[,] ret = new string[ tgtSchema.AoPlotColumnCount +3 , 2];

				for( int j=0; j < srcSchema.AoColumnCount ; ++j)
				{
					SrcColumn = srcSchema.GetAoColumnAt( j );
                    if (SrcColumn.HasIsPlotGrouping() && SrcColumn.IsPlotGrouping.BoolValue())
                    {
                        plotGrouping = plotGrouping + SrcColumn.Name.Value + ";";
                    }

                    if (SrcColumn.HasIsSeriesGouping() && SrcColumn.IsSeriesGouping.BoolValue())
                    {
                        seriesGrouping = seriesGrouping + SrcColumn.Name.Value + ";";
                    }

				}

				// the fisrt portions off the Matrix must be the query names and the plot grouping
				ret[0,0]="Query";
				ret[0,1]="";
				
				ret[1,0]="Plot Grouping";
				ret[1,1]=plotGrouping;

				ret[2,0]="Series Grouping";
				ret[2,1]=seriesGrouping;

				for( int i=0; i < tgtSchema.AoPlotColumnCount ; ++ i)
				{
					PlotColumn = tgtSchema.GetAoPlotColumnAt(i);
					for( int j=0; j < srcSchema.AoColumnCount ; ++j)
					{
						SrcColumn = srcSchema.GetAoColumnAt( j );
						if( SrcColumn.HasMapTo() )
							for( int k=0; k < SrcColumn.MapToCount ; ++k)
								if( SrcColumn.GetMapToAt(k).TgtName.Value.Equals( PlotColumn.Name.Value ) )
									tgt_cols = tgt_cols + SrcColumn.Name.Value + ";";
					}

					if( tgt_cols.Length > 0 )
						tgt_cols = tgt_cols.Substring( 0, tgt_cols.Length-1 );

						if(PlotColumn.Name.Value.Equals("YaxConversionFactor") && unitStart!=0 && unitCol!=0 && !tgt_cols.Equals(""))
						{
							ret[unitStart,unitCol] = "";
						}

						if( PlotColumn.Name.Value.Equals("Units") )
						{
							unitStart = i+3;
							unitCol = 1;

							if( PlotColumn.HasCoefficient() )
							{
								if( PlotColumn.HasDescription() )
									tgt_cols = PlotColumn.Description.Value+" = ";
								tgt_cols = tgt_cols+ PlotColumn.Coefficient.Value+";";
							}
							else
								if( PlotColumn.HasCategories() && PlotColumn.HasIds())
								{
									tgt_cols = Messages.get("designer.unit.UnitCategory") + " = " +
										PlotColumn.Categories.Value + "; " +
										Messages.get("designer.unit.Unit") + " = " +
										PlotColumn.Ids.Value;
								}
						}

					ret[i+3,0] = PlotColumn.Name.Value;
					ret[i+3,1] = tgt_cols;
					tgt_cols="";
				}

				return ret;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingAllMapedColumns",e.Message);
			}
		}

		/// <summary>
		/// gets a Matrix with the mappings of current plot
		/// </summary>
		/// <returns>Returns matrix with column captions in the firt column and source column as the second.</returns>
		public string[,] GetMappingOfCurrentPlot()
		{
			return GetMappingOfPlot( CurrentPlotTemplate);
		}

		/// <summary>
		/// verifies if the mandatory fields have been set before storing the 
		/// plot as a template or serializing.
		/// </summary>
		public bool ValidateMandatoryFields()
		{
			string[,] mappings = GetMappingOfCurrentPlot();

			//if mappings == null, then the plot has no Query
			if( mappings == null )
				return true;
			if( mappings[ 2, 1 ].Equals("") ) //Series grouping not set!
				throw new AquaChartingException("business.taoDesignController.SeriesGroupNotSet");

			if ( mappings[ TAoStorageFactory.xTgtIdx + 3, 1 ].Equals("") )
				throw new AquaChartingException("business.taoDesignController.XValueNotSet");

			if ( mappings[ TAoStorageFactory.yTgtIdx + 3, 1 ].Equals("") )
				throw new AquaChartingException("business.taoDesignController.YValueNotSet");

			return true;
		}

		/// <summary>
		/// gets the current plot page settings
		/// </summary>
		/// <returns>Returns the PlotPageSettings.</returns>
		public PlotPageSettings GetPlotPageSettings()
		{
			PlotPageSettings pSettings = null;
			string str_settings="";
			try
			{
				str_settings= root.GetAoPlotPageAt(CurrentPlotPage).AoPageSettings.AoSettingsItems.Item.Value ;
				pSettings = (PlotPageSettings)ArraySerialization.TBase64Serializer.
					StringToObject( str_settings );
			}
            catch (System.Runtime.Serialization.SerializationException e)
            {
				try
				{
                    pSettings = (PlotPageSettings)DeserializeOldType(str_settings, Configuration.PastVersionsFolder, "telnetia.aoc.business.dll");
				}
				catch(Exception)
				{
					throw new AquaChartingException("Business.TaoDesignController.ErrorGettingPlotPageSettings",e.Message);
				}
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.GettingPlotPageSettings",e.Message);
			}

			return pSettings;
		}

		/// <summary>
		/// sets the current page settings
		/// </summary>
		/// <param name="sett">Specifies the class with settings to be serialized and inserted into the doc</param>
		public void SetPlotPageSettings(PlotPageSettings sett)
		{
			try
			{
				string str_settings = ArraySerialization.
					TBase64Serializer.ObjectToString( sett );		
				root.GetAoPlotPageAt(CurrentPlotPage).AoPageSettings.AoSettingsItems.ReplaceItemAt(new SchemaString(str_settings),0);       
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.SettingPlotPageSettings",e.Message);
			}
		}

		/// <summary>
		/// gets the settings items as strings
		/// </summary>
		/// <returns>Returns a list of settings items.</returns>
		private string[] GetSettings( TStringList2 settings )
		{
			try
			{
				int count = settings.ItemCount;
				string[] ret = new string[ count ];
				for( int i = 0 ; i < count ; i++ )
					ret[ i ] = settings.GetItemAt( i ).Value;
				return ret ;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingPlotPageSettings",e.Message);
			}
		}

		/// <summary>
		/// gets a String with the PlotGroupings(semicolon separator)
		/// </summary>
		/// <returns>Returns a string with the plot groupings.</returns>
		private string GetPlotGroupingColumns ( TAoPlotTemplate plot )
		{
			try
			{
				string PlotGrouping = "";

				if( plot.HasAoSrcSchema() )
				{
					TAoSchema2 srcSchema = plot.GetAoSrcSchema();
					
					for ( int i = 0 ; i < srcSchema.GetAoColumnCount() ; i ++ )
					{
						TAoColumn srcCol = srcSchema.GetAoColumnAt( i );

						if ( srcCol.HasIsPlotGrouping() && srcCol.IsPlotGrouping.BoolValue() )
						{
							PlotGrouping = PlotGrouping + srcCol.Name + ";";
						}
					}
				}

				return PlotGrouping;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingPlotGroupingColumns",e.Message);
			}
		}

		/// <summary>
		/// gets a list of aoplotCoumns
		/// </summary>
		/// <returns>Returns a list of am aoplotcolumns.</returns>
		public IList GetAoPlotColumnList()
		{
			try
			{
				ArrayList AoColumns = new ArrayList();
				AoTgtSchemaType t = root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).GetAoTgtSchema();
				int number = t.GetAoPlotColumnCount();
				for (int i=0; i<number; i++)
				{
					AoColumns.Add( t.GetAoPlotColumnAt( i ) );
				}
				return AoColumns;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingPlotColumnList",e.Message);
			}
		}

		/// <summary>
		/// gets a list of available plot types
		/// </summary>
		/// <returns>Returns a list of am aoplottype.</returns>
		public IList GetPlotTypesList()
		{
			try
			{
				IList ret = new ArrayList();
				AoPlotTypesType plot_repository = root.GetAoPlotTypes();
				int number = plot_repository.GetPlotSchemaCount();

				for ( int i=0; i<number; i++)
				{					
					TAoPlotSchema p_schema = plot_repository.GetPlotSchemaAt(i);
					string s = p_schema.GetCaption().ToString();
					ret.Add( p_schema.GetCaption().ToString() );
				}
				return ret;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingPlotTypeList",e.Message);
			}
		}

		/// <summary>
		/// gets the name of a query from a specific idd
		/// </summary>
		/// <param name="queryId">Specifies a query id</param>
		/// <returns>Returns the query name.</returns>
		private string GetQueryName( string queryId )
		{
			string queryName="";
			try
			{
				// gets the name of the query
				PlotTypeSchemas pts = GetQueries();
				string[] qNms = pts.SchemasNames ;
				IList qSchmLst = pts.Schemas;

				AoSrcSchemaType asst;

				int i = 0 ;
				for( ; i < qSchmLst.Count; ++i )
				{
					asst = (AoSrcSchemaType) qSchmLst[ i ] ;
					if(asst.Id.Value.Equals(queryId))
					{
						queryName = qNms[ i ] ;
						i = qSchmLst.Count;
					}
				}
			}
			catch (Exception e)
			{ 
				throw e ;
			}

			return queryName;
		}

		/// <summary>
		/// gets the id of a query from a specific name
		/// </summary>
		/// <param name="queryName">Specifies a query name</param>
		/// <returns>Returns the query id.</returns>
		private string GetQueryId( string queryName )
		{
			string queryId="";
			try
			{
				PlotTypeSchemas pts = GetQueries();
				string[] qNms = pts.SchemasNames ;
				IList qSchmLst = pts.Schemas;

				int i = 0 ;
				for( ; i < qSchmLst.Count; ++i )
				{
					if( qNms[ i ].Equals(queryName))
					{
						AoSrcSchemaType asst = (AoSrcSchemaType) qSchmLst[ i ] ;
						queryId = asst.Id.Value ;
						i = qSchmLst.Count;
					}
				}
			}
			catch (Exception e)
			{ 
				throw e ;
			}

			return queryId;
		}

		/// <summary>
		/// gets the source schema of the current plot
		/// </summary>
		/// <returns>Returns the query name of the current plot.</returns>
		public string GetCurrentQuery()
		{
			try
			{
				string queryName="";
				if ( CurrentPlotTemplate >= 0 )
				{
					if( root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).HasAoSrcSchema() )
					{
						queryName = root.GetAoPlotPageAt(CurrentPlotPage).AoPlots.GetAoPlotAt( CurrentPlotTemplate ).AoSrcSchema.Id.Value;
						queryName = GetQueryName( queryName );
					}
				}
				return queryName;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingCurrentDataSource",e.Message);
			}
		}

		/// <summary>
		/// gets the columns from a specific query
		/// </summary>
		/// <param name="queryName">Specifies the query name</param>
		/// <returns>Returns a list of am aocolumns.</returns>
		public IList GetAoColumns(string queryName)
		{
			try
			{
				AoSrcSchemaType asst = GetQuerySchema( queryName );
				IList videoOutList = new ArrayList();

				for ( int i=0; i < asst.GetAoColumnCount(); i++)
				{
					videoOutList.Add(asst.GetAoColumnAt(i));
				}

				return videoOutList ;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingQueryColumns",e.Message);
			}
		}

		/// <summary>
		/// gets the columns in the current query schema with the same name of ColumnName
		/// </summary>
		/// <param name="ColumnName">Specifies the column name</param>
		/// <returns>Returns the AoColumn with the specified name.</returns>
		public TAoColumn GetAoColumnByName(string ColumnName)
		{
			try
			{
				TAoColumn ret=null;
				if( !HasPlot() )return null;

				TAoSchema2.AoColumnCollection auxCol = root.GetAoPlotPageAt(CurrentPlotPage).GetAoPlots().GetAoPlotAt( CurrentPlotTemplate ).
					GetAoSrcSchema().MyAoColumns;

				foreach(TAoColumn col in auxCol)
				{
					if(col.Name.Value.Equals(ColumnName))
						ret = col;
				}
				return ret;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("Business.TaoDesignController.ErrorGettingQueryColumns",e.Message);
			}
		}

		/// <summary>
		/// gets the columns in the current query schema with a specified type
		/// </summary>
		/// <param name="type">Specifies the type of columns to return</param>
		/// <returns>Returns a string array with all columns of specified type</returns>
		public string[] GetAoColumnByType( string type )
		{
			string[] retStr = {""};
			if( !HasPlot() ) return retStr ;

			try
			{
				IList auxCol = GetAoColumns( GetCurrentQuery() );
				string[] str = new string[ auxCol.Count ];
				int j = 0;

				for(int i=0; i < auxCol.Count; ++i)
				{
					if( ((TAoColumn) auxCol[i]).Type2.Value.Equals(type) )
					{
						str[ j ] = ((TAoColumn) auxCol[i]).Name.Value;
						j++;
					}
				}
				retStr = new string[ j ] ;
				Array.Copy( str, retStr, j );
				return retStr;
			}
			catch(Exception e)
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorGettingColumnsType",e.Message);
			}
		}

	#endregion

		#region ===ILS===
		private void InitializeUnit()
		{
			string unit_list_path = "";
			UnitConverter unitConverter = new UnitConverter();
			unitConverter.Initialize(unit_list_path,"Units_List");
		}
		#endregion

		private class MinMax
		{
			public double Min;
			public double Max;

			public MinMax()
			{
				Min = double.MaxValue;
				Max = double.MinValue;
			}
		}
	}
}
