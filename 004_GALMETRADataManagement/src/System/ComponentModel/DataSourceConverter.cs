/*
 * Drop-down converter for choosing a column's data source. For table sources it offers the names
 * of visible, exposed template tables sorted by alias, shows aliases to the user and stores names.
 * For other sources it offers the queries whose design contains a station id. Subclasses redirect
 * which column is edited by overriding GetColumn.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;

namespace System.ComponentModel
{
  public class DataSourceConverter: TypeConverter
  {
    #region Fields

    /// <summary>
    /// Template load time when m_approvedTables was last filled; it starts at MinValue, and with
    /// the null check it forces a build on first use.
    /// </summary>
    static DateTime m_lastLoadTime = DateTime.MinValue;

    /// <summary>
    /// Table names shared by every instance of this converter and its subclasses, since both fields
    /// are static.
    /// </summary>
    static List<string> m_approvedTables;

    #endregion

    #region Methods

    public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
    {
      return true;
    }
    public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
    {
      return true;
    }

    protected virtual IDataColumn GetColumn( ITypeDescriptorContext context )
    {
      return context.Instance as IDataColumn;
    }

    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context )
    {
      IDataColumn column = GetColumn( context );
      if ( column == null )
        return new TypeConverter.StandardValuesCollection( new List<string>() );

      if ( column.DataSourceType == SourceType.Table )
      {
        // Rebuilds only when nothing is cached or the template has reloaded since the last build,
        // so repeated drop-downs reuse one list.
        if ( m_approvedTables == null || m_lastLoadTime < BaseServices.TemplateService.Template.LoadTime )
        {
          m_approvedTables = new List<string>();

          // The list is sorted by alias but holds names, which matches ConvertTo showing each name
          // as its alias.
          foreach ( Table table in BaseServices.TemplateService.Template.Tables.OrderBy( x => x.Alias ) )
            if ( table.Visible && table.Exposed )
              m_approvedTables.Add( table.Name );

          m_lastLoadTime = BaseServices.TemplateService.Template.LoadTime;
        }
        
        return new TypeConverter.StandardValuesCollection( m_approvedTables );
      }
      else
      {
        // Query lists are not cached: each call reads them again, and queries without a design are
        // skipped.
        List<IQueryRecord> queries = BaseServices.Queries.GetQueriesList();
      
        List<string> stationid_queries = new List<string>();
        foreach ( var query in queries )
        {
          if ( query.Design != null )
          {
            if ( query.Design.ContainsStationId )
            {
              stationid_queries.Add( query.Name );
            }
          }
        }

        return new TypeConverter.StandardValuesCollection( stationid_queries );
      }
    }
    public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
    {
      return ( sourceType == typeof( string ) );
    }
    public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
    {
      return ( destinationType == typeof( string ) );
    }
    public override object ConvertTo(
      ITypeDescriptorContext context,
      System.Globalization.CultureInfo culture,
      object value,
      Type destinationType )
    {
      if ( context == null )
        return string.Empty;

      IDataColumn column = GetColumn( context );
      if ( column == null )
        return string.Empty;

      // Turns a stored table name into its alias for display; unknown names and non-table sources
      // pass through unchanged.
      if ( column.DataSourceType == SourceType.Table )
      {
        Table table = BaseServices.TemplateService.Template.GetTableByName( (string)value );
        if ( table != null )
          return table.Alias;
      }
  
      return value;
    }
    public override object ConvertFrom(
      ITypeDescriptorContext context,
      System.Globalization.CultureInfo culture,
      object value )
    {
      if ( context == null )
        return string.Empty;

      IDataColumn column = GetColumn( context );
      if ( column == null )
        return string.Empty;

      // Reverse of ConvertTo: a picked alias is stored as the table name, and text matching no
      // alias is kept as entered.
      if ( column.DataSourceType == SourceType.Table )
      {
        Table table = BaseServices.TemplateService.Template.GetTableByAlias( (string)value );
        if ( table != null )
          return table.Name;
      }
      
      return value;
    }

    #endregion
  }
}
