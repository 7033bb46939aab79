/*
 * Base for converters that pick a field from a template table whose name the subclass supplies
 * through GetDataSourceName. The drop-down lists an empty entry plus the names of visible, exposed
 * fields sorted by alias. Display converts names to aliases, and input converts aliases back to
 * names. A blank table name gives an empty list, and empty strings in both directions.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace System.ComponentModel
{
  internal abstract class WellConstructionEntityConverter : TypeConverter
  {
    #region Methods

    /// <summary>
    /// The only hook subclasses must supply; listing and both conversions start by calling it with
    /// the same context.
    /// </summary>
    public abstract string GetDataSourceName( ITypeDescriptorContext context );

    public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
    {
      return true;
    }
    public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
    {
      return true;
    }

    public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
    {
      string dsname = GetDataSourceName( context );
      if ( string.IsNullOrWhiteSpace( dsname ) )
        return new TypeConverter.StandardValuesCollection( new List<string>() );

      List<string> source = new List<string>();
      // The empty first entry allows clearing the choice; it is present even when the table is not
      // found.
      source.Add( string.Empty );

      Table table = BaseServices.TemplateService.Template.GetTableByName( dsname );
        if ( table != null )
          foreach ( Field field in table.Fields.OrderBy( x => x.Alias ) )
            if (FieldIsApproved( field ) )
              source.Add( field.Name );

        return new TypeConverter.StandardValuesCollection( source );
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
      string dsname = GetDataSourceName( context );
      if ( string.IsNullOrWhiteSpace( dsname ) )
        return string.Empty;

      Table table = BaseServices.TemplateService.Template.GetTableByName( dsname );
      if ( table != null )
      {
        Field field = table.GetFieldByName( (string)value );
        if ( field != null )
          return field.Alias;
      }

      // Names not in the table, or a missing table, are shown unchanged.
      return value;
    }
    public override object ConvertFrom(
      ITypeDescriptorContext context,
      System.Globalization.CultureInfo culture,
      object value )
    {
      string dsname = GetDataSourceName( context );
      if ( string.IsNullOrWhiteSpace( dsname ) )
        return string.Empty;

      Table table = BaseServices.TemplateService.Template.GetTableByName( dsname );
      if ( table != null )
      {
        // Text matching no alias is stored as typed, so a field name entered directly is kept.
        Field field = table.GetFieldByAlias( (string)value );
        if ( field != null )
          return field.Name;
      }

      return value;
    }

    /// <summary>
    /// Filter applied to each field while listing; only GetStandardValues uses it.
    /// </summary>
    protected virtual bool FieldIsApproved( Field field )
    {
      return field.Visible && field.Exposed;
    }
    protected virtual bool ColumnIsApproved( DataColumn column )
    {
      return true;
    }

    #endregion
  }
}
