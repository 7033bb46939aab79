/*
 * Ties a plot template to the data shown for it. The constructor takes the target schema from the
 * template and, when present, the source schema; a TAoPlotData store holds the rows. Plot settings
 * live in the template as a Base64 string in its first settings item. Data lookups read the store
 * first. On a miss they raise OnGetData with the source schema id as the query, so a subscriber
 * can load rows, for instance through SetData, and then retry once.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telnetia.Utilities;
using Telnetia.Serialization.ArraySerialization;

using Telnetia.Aoc.Storage;
using Telnetia.ChemUnits;

namespace telnetia.aoc.business {
	public class TAoPlot {
		#region fields...
		static int seed = 0;
		private IList series;
		private PlotSettings plotSettings;
		private TAoSchema2 schema;
		private TAoPlotSchema plotSchema;
		private TAoPlotData m_plot_Data;
		private TAoPlotTemplate m_plot_template;
		#endregion

		#region properties...
		public string Name {
			get {
				// Reads and writes the template's id, so renaming the plot changes the template.
				return m_plot_template.Id.Value;
			}
			set {
				m_plot_template.Id.Value = value;
			}
		}
		public IList Series {
			get {
				return series;
			}
			set {
				series = value;
			}
		}
		public PlotSettings PlotSettings {
			get {
				try {
					string ser_string = PlotTemplate.AoPlotSettings.AoSettingsItems.Item.Value;
					// Deserialized on every read, so each call returns a new object, and edits to
					// it are not kept until it is assigned back.
					plotSettings = (PlotSettings)TBase64Serializer.StringToObject(
						ser_string
					);
				} catch ( Exception ex ) {
					throw new AquaChartingException( "Business.TaoDesignController.GettingPlotSettings", ex.Message );
				}
				return plotSettings;
			}
			set {
				try {
					string ser_string = TBase64Serializer.ObjectToString( value );
					// Overwrites the item at index 0, so the template must already hold a first
					// item.
					PlotTemplate.AoPlotSettings.AoSettingsItems.ReplaceItemAt(
						new Altova.Types.SchemaString( ser_string ), 0 );
				} catch ( Exception ex ) {
					throw new AquaChartingException( "Business.TaoDesignController.SettingPlotSettings", ex.Message );
				}
				plotSettings = value;
			}
		}
		public TAoSchema2 Schema {
			get {
				return schema;
			}
			set {
				schema = value;
			}
		}
		public TAoPlotSchema PlotSchema {
			get {
				return plotSchema;
			}
			set {
				plotSchema = value;
			}
		}
		public TAoPlotTemplate PlotTemplate {
			get {
				return m_plot_template;
			}
			set {
				m_plot_template = value;
			}
		}
		public TAoPlotData PlotData {
			get {
				return m_plot_Data;
			}
			set {
				m_plot_Data = value;
				// Assigning new data rebuilds its columns from the template's source schema, which
				// drops any rows it already held.
				SetTemplate();
			}}
		#endregion

		#region events...
		public delegate void GetDataEvent( TAoPlot sender, string plot_grouping, string series_grouping, string query );
		public event GetDataEvent OnGetData;
		#endregion

		#region static members...
		public static void Create( string serialized_template ) {

		}
		#endregion

		#region public members...
		public void SetTemplate() {
			try {
				m_plot_Data.SetTemplate( m_plot_template.AoSrcSchema );
			} catch ( Exception ex ) {
				throw new AquaChartingException( "business.taoPlot.PlotHasNoMap", ex.Message );
			}
		}
		#endregion

		#region ctors...
		public TAoPlot( TAoPlotTemplate plot_template ) {
			m_plot_template = plot_template;
			// SetTemplate is not called here, so the store has no table until SetTemplate runs or
			// PlotData is assigned; SetData or GetData before that fails.
			m_plot_Data = new TAoPlotData();
			try {
				this.PlotSchema = this.PlotTemplate.AoTgtSchema;
				// Schema stays null when the template has no source schema.
				if ( this.PlotTemplate.HasAoSrcSchema() ) {
					this.Schema = this.PlotTemplate.AoSrcSchema;
				}
			} catch ( Exception ex ) {
				throw new AquaChartingException( "Business.TaoPlot.GettingPlotSchema", ex.Message );
			}
		}
		#endregion

		#region public members...
		public void SetData( object[,] data ) {
			m_plot_Data.SetData( data );
		}
		public void RetrieveData() {
			if ( this.OnGetData != null ) {
				string query = m_plot_template.AoSrcSchema.Id.Value;
				// The grouping arguments are always passed as null; only the query reaches the
				// handler.
				OnGetData(
					this,
					null,
					null,
					query );
			}
		}
		public object[] GetData( TAoMultiField plot_grouping, TAoMultiField series_grouping, string field_name ) {
			object[] res = m_plot_Data.RetrieveData( plot_grouping, series_grouping, field_name );
			// Only a null result triggers the fetch, and an empty field name skips it. The second
			// lookup's result is returned even if it is still null.
			if ( res == null && !field_name.Equals( "" ) ) {
				if ( this.OnGetData != null ) {
					string query = m_plot_template.AoSrcSchema.Id.Value;
					OnGetData(
						this,
						null,
						null,
						query );
				}
				res = m_plot_Data.RetrieveData( plot_grouping, series_grouping, field_name );
			}
			return res;
		}
		public object[] GetData( string field_name ) {
			object[] res = m_plot_Data.RetrieveData( field_name );
			// Same fetch-and-retry as above, but over all rows with no grouping filter.
			if ( res == null && !field_name.Equals( "" ) ) {
				if ( this.OnGetData != null ) {
					string query = m_plot_template.AoSrcSchema.Id.Value;
					OnGetData(
						this,
						null,
						null,
						query );
				}
				res = m_plot_Data.RetrieveData( field_name );
			}
			return res;
		}

		public void GetColumn( int index ) {

		}
		public void SetColumnUnits( string coefficient, string caption ) {

		}
		#endregion
	}
}
