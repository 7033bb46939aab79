/*
 * Builds the display text of a well label for a cross-section station and lets it be edited from a
 * property grid. WellLabel keeps a format string whose {tag} placeholders UpdateValue fills from
 * the station's database row or its offset. WellLabelEditor shows a WellLabelForm over a temporary
 * copy and writes Format and Value back into the edited label only when the dialog returns OK.
 * StationSelectedEventArgs carries one station to event handlers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;
using GALMETRA.DataManagement.CrossSectionViewer.Views;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public class StationSelectedEventArgs : EventArgs
    {
        public Core.IStation Station { get; private set; }

        public StationSelectedEventArgs(Core.IStation station)
        {
            Station = station;
        }
    }

    public class WellLabelEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid offer a button that opens a dialog through EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without this service no dialog is shown and the incoming value is returned
            // unchanged.
            IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            var wellLabel = value as WellLabel;
            if (wellLabel == null)
                wellLabel = new WellLabel(context.Instance as ICrossSectionStation);

            if (edSvc != null && wellLabel != null)
            {
                using (WellLabelForm form = new WellLabelForm())
                {
                    //Create a temporary copy of a well label to preserve the initial value.
                    form.Label = new WellLabel(context.Instance as ICrossSectionStation) { Format = wellLabel.Format, Value = wellLabel.Value };

                    //Show dialog and update the value.
                    if (edSvc.ShowDialog(form) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Cancelling skips this block, so the original label keeps its format and
                        // text.
                        wellLabel.Format = form.Label.Format;
                        wellLabel.Value = form.Label.Value;
                        value = wellLabel;
                    }
                }
            }

            // The edited label is updated in place, so the original object is returned; a label
            // newly built for a null value is returned only when the dialog is confirmed.
            return value;
        }
    }

    [Editor(typeof(WellLabelEditor), typeof(UITypeEditor))]
    public class WellLabel
    {
        public string Value { get; set; }
        public ICrossSectionStation StationData { get; private set; }
        public string Format { get; set; } = "{name}";

        public WellLabel(ICrossSectionStation station)
        {
            StationData = station;
            // The starting text is the station name, not text produced from Format.
            Value = station.Station.Name;
        }

        public void UpdateValue()
        {
            // Each brace pair with at least one non-brace character inside is a tag, so "{name} at
            // {Offset}" gives two matches.
            var regex = new Regex(@"\{([^\}]+)\}");
            var collection = regex.Matches(Format);
            var retval = Format;
            // With no tags, Value is left as it was rather than set to the literal format.
            if (collection.Count > 0)
            {
                //Query for the values of the station.
                var query = ((Query)Query.SelectAllFrom(KnownTables.Station)).Where(Condition.Equal(KnownFields.Station.Id, StationData.Station.Id));
                var table = CoreServices.QueryExecuter.ExecuteDataTable(query);
                // Coordinate columns are turned into display coordinates before their values are
                // copied into the text.
                CoreServices.Projection.ConvertToDisplayCoordForTable(table, -1, -1);

                foreach (Match match in collection)
                {
                    // Spaces are trimmed as well, so "{ name }" looks up "name".
                    var tag = match.Value.Trim(new[] { '{', '}', ' ' });
                    if (tag.Equals("Offset", StringComparison.InvariantCultureIgnoreCase))
                    {
                        retval = retval.Replace(match.Value, StationData.Offset.ToString());
                    }
                    else if (table.Columns.Contains(tag))
                    {
                        // Replace changes every copy of this tag at once, so a repeated tag finds
                        // nothing left on later matches.
                        retval = retval.Replace(match.Value, table.Rows[0][tag].ToString());
                    }
                }
                Value = retval;
            }
        }

        public override string ToString()
        {
            // The property grid shows this text as the label's value.
            return Value;
        }
    }
}
