/*
 * Drop-down converter for picking a field (entity) of a column's data source. For a table source
 * it lists visible, exposed field names sorted by alias and converts names to aliases for display
 * and back. For a query source it runs the query and lists its result column names. Subclasses
 * change which source is read through GetDataSourceType and GetDataSource, and which entries
 * qualify through FieldIsApproved and ColumnIsApproved.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;

namespace System.ComponentModel
{
  internal class EntityConverter: TypeConverter
  {
    #region Methods

    public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
    {
      return true;
    }
    public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
    {
      return true;
    }

    protected virtual SourceType GetDataSourceType( IDataColumn column )
    {
      return column.DataSourceType;
    }
    protected virtual string GetDataSource( IDataColumn column )
    {
      return column.DataSource;
    }

    public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
    {
      IDataColumn column = context.Instance as IDataColumn;
      if ( column == null )
        return new TypeConverter.StandardValuesCollection( new List<string>() );

      List<string> source = new List<string>();
      // An empty first entry lets the user clear the selection; it is added for every source type,
      // even when no table or query is found.
      source.Add( string.Empty );

      if ( GetDataSourceType( column ) == SourceType.Table )
      {
        
        // If the named table is missing, only the empty entry is returned.
        Table table = BaseServices.TemplateService.Template.GetTableByName( GetDataSource( column ) );
        if ( table != null )
          foreach ( Field field in table.Fields.OrderBy( x => x.Alias ) )
            if ( FieldIsApproved( field ) )
              source.Add( field.Name );

        return new TypeConverter.StandardValuesCollection( source );
      }
      else
      { 
        // Checks the source supplied through GetDataSource, which a subclass may override.
        if ( !string.IsNullOrWhiteSpace( GetDataSource( column ) ) )
        {
          // The query is executed each time the list opens, and only the columns of its result are
          // read; nothing is cached.
          IQueryRecord record = BaseServices.Queries.GetQuery( GetDataSource( column ) );

          DataTable data = BaseServices.Queries.ExecuteQuery( record );

          foreach ( DataColumn c in data.Columns )
            if ( ColumnIsApproved( c ) )
              source.Add( c.ColumnName );

          // Query columns are sorted by name, so the empty entry stays first; table fields instead
          // keep alias order.
          return new TypeConverter.StandardValuesCollection( source.OrderBy( x => x ).ToList() );
        }
        else
          return new TypeConverter.StandardValuesCollection( source );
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

      IDataColumn column = context.Instance as IDataColumn;
      if ( column == null )
        return string.Empty;

      // Conversion uses the overridable source, so names map to aliases of the table the list
      // is read from.
      if ( GetDataSourceType( column ) == SourceType.Table )
      {
        Table table = BaseServices.TemplateService.Template.GetTableByName( GetDataSource( column ) );
        if ( table != null )
        {
          Field field = table.GetFieldByName( (string)value );
          if ( field != null )
            return field.Alias;
        }
      }

      // Query-sourced values and names not found in the table are displayed unchanged.
      return value;
    }
    public override object ConvertFrom(
      ITypeDescriptorContext context,
      System.Globalization.CultureInfo culture,
      object value )
    {
      if ( context == null )
        return string.Empty;

      IDataColumn column = context.Instance as IDataColumn;
      if ( column == null )
        return string.Empty;

      if ( GetDataSourceType( column ) == SourceType.Table )
      { 
        Table table = BaseServices.TemplateService.Template.GetTableByName( GetDataSource( column ) );
        if ( table != null )
        {
          // Maps a displayed alias back to the stored field name; text matching no alias is kept
          // as entered.
          Field field = table.GetFieldByAlias( (string)value );
          if ( field != null )
            return field.Name;
        }
      }

      return value;
    }
    /// <summary>
    /// Base filter for table fields; overrides that call it keep the visibility and exposure rule.
    /// </summary>
    protected virtual bool FieldIsApproved( Field field )
    {
      return field.Visible && field.Exposed;
    }
    /// <summary>
    /// The base accepts every query column; subclasses narrow it, for example to binary columns.
    /// </summary>
    protected virtual bool ColumnIsApproved( DataColumn column )
    {
      return true;
    }

    #endregion
  }
}
