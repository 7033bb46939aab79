/*
 * Edits the point symbology of an IRampableSymbolLayer as either one uniform symbol or
 * quantity-based ramp categories on a chosen data field. SetSymbolSettings reads the layer's
 * PointScheme into the controls, and ApplySymbolSettings builds a new PointScheme from them and
 * assigns it to the layer. Ramp-related handlers call UpdateRampPreview, which builds a throwaway
 * scheme through ApplyRampSymbology and renders each category into m_rampSymbolData for the
 * preview grid. SetSymbolSettings must run before any preview or apply, because those paths read
 * m_symbolLayer and its DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Symbology;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.MapManager {
  public partial class SimpleSymbolControl : UserControl {
    /// <summary>
    /// Set only by SetSymbolSettings; read by the apply, preview, field-list and add-parameter
    /// paths.
    /// </summary>
    IRampableSymbolLayer m_symbolLayer;
    /// <summary>
    /// While true, UpdateRampPreview returns at once, so the many control events raised during a
    /// bulk load do not each rebuild the preview.
    /// </summary>
    bool m_loadingSettings = false;
    List<IParameter> m_newParameters = new List<IParameter>();


    /// <summary>
    /// Rows are replaced on every preview; the grid sees the changes through the BindingSource it
    /// is bound to.
    /// </summary>
    DataTable m_rampSymbolData = new DataTable();
    public SimpleSymbolControl() {
      InitializeComponent();

      // Selecting index 0 in comboBoxRampShape fires RampSettingChanged, and m_symbolLayer is
      // still null here, so the preview has to be suppressed.
      m_loadingSettings = true;
      // The shape combos hold boxed PointShape values in enum order, which later code casts
      // straight back to PointShape.
      foreach (var symbol in Enum.GetValues(typeof(PointShape))) {
        comboBoxUniformShape.Items.Add(symbol);
        comboBoxRampShape.Items.Add(symbol);
      }
      comboBoxUniformShape.SelectedIndex = 0;
      comboBoxRampShape.SelectedIndex = 0;

      m_rampSymbolData.Columns.Add("Symbol", typeof(Image));
      m_rampSymbolData.Columns.Add("Range", typeof(string));
      ultraGridPreview.DataSource = new BindingSource {
        DataSource = m_rampSymbolData
      };
      m_loadingSettings = false;
    }

    private void CheckBoxColorRamp_CheckedChanged(object sender, EventArgs e) {
      try {
        panelEndColor.Visible = checkBoxColorRamp.Checked;
        labelEndColor.Visible = checkBoxColorRamp.Checked;
        // Keeps at least one ramp kind on: unchecking color while size is off re-checks size,
        // whose own handler also runs a preview.
        if (!checkBoxColorRamp.Checked && !checkBoxRampSize.Checked) {
          checkBoxRampSize.Checked = true;
        }
        UpdateRampPreview();
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void CheckBoxRampSize_CheckedChanged(object sender, EventArgs e) {
      try {
        upDownEndSize.Visible = checkBoxRampSize.Checked;
        labelEndSize.Visible = checkBoxRampSize.Checked;
        // Mirror of the rule in the color handler.
        if (!checkBoxColorRamp.Checked && !checkBoxRampSize.Checked) {
          checkBoxColorRamp.Checked = true;
        }
        UpdateRampPreview();
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void PanelStartColor_Click(object sender, EventArgs e) {
      try {
        panelStartColor.ChangeColor();
        UpdateRampPreview();
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void PanelEndColor_Click(object sender, EventArgs e) {
      try {
        panelEndColor.ChangeColor();
        // The end color only reaches the preview when color ramping is on.
        if (checkBoxColorRamp.Checked) {
          UpdateRampPreview();
        }
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Assumes Symbology is a PointScheme whose first category holds at least one symbol. The
    /// finally block clears the loading flag and runs exactly one preview, even when reading fails
    /// partway.
    /// </summary>
    public void SetSymbolSettings(IRampableSymbolLayer layer) {
      try {
        m_loadingSettings = true;
        m_symbolLayer = layer;
        buttonAddParameter.Visible = m_symbolLayer is StationGroupLayer;

        PointScheme scheme = m_symbolLayer.FeatureLayer.Symbology as PointScheme;
        // Filled first, so the field combo has a selection before the closing preview builds ramp
        // categories.
        UpdateFieldList(scheme.EditorSettings.FieldName);
        radioButtonUniform.Checked = layer.UniformSymbols;
        radioButtonRamp.Checked = !layer.UniformSymbols;

        // A first symbol that is not a SimpleSymbol falls back to a new SimpleSymbol's defaults.
        var point = scheme.Categories[0].Symbolizer.Symbols[0] as SimpleSymbol;
        if (point == null) {
          point = new SimpleSymbol();
        }
        comboBoxUniformShape.SelectedItem = point.PointShape;
        panelUniformColor.BackColor = point.Color;
        panelUniformOutlineColor.BackColor = point.OutlineColor;
        checkBoxShowUniformOutline.Checked = point.UseOutline;
        upDownUniformOutlineThickness.Value = Convert.ToDecimal(point.OutlineWidth);
        upDownUniformSize.Value = Convert.ToDecimal(point.Size.Width);


        // A template symbolizer is present when the scheme was built by ApplyRampSymbology;
        // otherwise the ramp shape and outline controls keep their current values.
        PointSymbolizer symbolizer = scheme.EditorSettings.TemplateSymbolizer as PointSymbolizer;
        if (symbolizer != null) {
          SimpleSymbol rampPoint = symbolizer.Symbols[0] as SimpleSymbol;
          comboBoxRampShape.SelectedItem = rampPoint.PointShape;
          checkBoxRampShowOutline.Checked = rampPoint.UseOutline;
          upDownRampOutlineThickness.Value = Convert.ToDecimal(rampPoint.OutlineWidth);
          panelRampOutlineColor.BackColor = rampPoint.OutlineColor;
        }

        checkBoxColorRamp.Checked = scheme.EditorSettings.UseColorRange;
        panelStartColor.BackColor = scheme.EditorSettings.StartColor;
        panelEndColor.BackColor = scheme.EditorSettings.EndColor;

        upDownFromSize.Value = Convert.ToDecimal(scheme.EditorSettings.StartSize);
        upDownEndSize.Value = Convert.ToDecimal(scheme.EditorSettings.EndSize);

        // The at-least-one rule still runs during loading; if both flags are stored false, this
        // line unchecks size and its handler re-checks color.
        checkBoxRampSize.Checked = scheme.EditorSettings.UseSizeRange;

        upDownGroupCount.Value = Convert.ToDecimal(scheme.EditorSettings.NumBreaks);
      } finally {
        m_loadingSettings = false;
        UpdateRampPreview();
      }
    }

    /// <summary>
    /// Always builds a fresh scheme rather than editing the current one.
    /// </summary>
    public void ApplySymbolSettings() {
      m_symbolLayer.UniformSymbols = radioButtonUniform.Checked;
      PointScheme scheme = new PointScheme();
      // Removes any categories the new scheme starts with, so the uniform branch ends with only
      // the category added below.
      scheme.Categories.Clear();


      if (m_symbolLayer.UniformSymbols) {
        var category = new PointCategory();
        category.Symbolizer.Symbols.Clear();

        // One value feeds both width and height, so uniform symbols are square in size.
        var symbolSize = Convert.ToDouble(upDownUniformSize.Value);
        category.Symbolizer.Symbols.Add(new SimpleSymbol {
          PointShape = (PointShape)comboBoxUniformShape.SelectedItem,
          Color = panelUniformColor.BackColor,
          UseOutline = checkBoxShowUniformOutline.Checked,
          OutlineColor = panelUniformOutlineColor.BackColor,
          OutlineWidth = Convert.ToDouble(upDownUniformOutlineThickness.Value),
          Size = new Size2D(symbolSize, symbolSize)
        });

        scheme.AddCategory(category);
      } else {
        ApplyRampSymbology(scheme);
      }

      m_symbolLayer.FeatureLayer.Symbology = scheme;
    }

    /// <summary>
    /// The template symbol carries the start color and start size; CreateCategories then splits the
    /// layer's DataTable on the selected field into NumBreaks quantity groups using these editor
    /// settings.
    /// </summary>
    private void ApplyRampSymbology(PointScheme scheme) {
      var rampPointShape = (PointShape)comboBoxRampShape.SelectedItem;
      scheme.EditorSettings.StartSize = Convert.ToDouble(upDownFromSize.Value);
      scheme.EditorSettings.EndSize = Convert.ToDouble(upDownEndSize.Value);
      var size2D = new Size2D(scheme.EditorSettings.StartSize, scheme.EditorSettings.StartSize);

      SimpleSymbol rampedPoint = new SimpleSymbol {
        PointShape = (PointShape)comboBoxRampShape.SelectedItem,
        Color = panelStartColor.BackColor,
        UseOutline = checkBoxRampShowOutline.Checked,
        OutlineColor = panelRampOutlineColor.BackColor,
        OutlineWidth = Convert.ToDouble(upDownRampOutlineThickness.Value),
        Size = size2D
      };

      scheme.EditorSettings.TemplateSymbolizer = new PointSymbolizer(rampedPoint);

      scheme.EditorSettings.HueSatLight = false;
      scheme.EditorSettings.RampColors = true;
      scheme.EditorSettings.UseColorRange = checkBoxColorRamp.Checked;
      scheme.EditorSettings.StartColor = panelStartColor.BackColor;
      scheme.EditorSettings.EndColor = panelEndColor.BackColor;
      scheme.EditorSettings.UseSizeRange = checkBoxRampSize.Checked;
      scheme.EditorSettings.NumBreaks = Convert.ToInt32(upDownGroupCount.Value);
      scheme.EditorSettings.FieldName = comboBoxField.SelectedItem.ToString();
      scheme.EditorSettings.ClassificationType = ClassificationType.Quantities;
      scheme.ClearCategories();
      scheme.CreateCategories(m_symbolLayer.FeatureLayer.DataSet.DataTable);
      // Restores the field's own spelling in each filter, e.g. a field "Depth" turns "DEPTH" back
      // into "Depth"; a field already all upper case is left unchanged.
      foreach (PointCategory category in scheme.Categories) {
        category.FilterExpression = category.FilterExpression.Replace(scheme.EditorSettings.FieldName.ToUpper(), scheme.EditorSettings.FieldName);
      }

      scheme.EditorSettings.ClassificationType = ClassificationType.Custom;
      // Added last, this category catches rows whose field is null and draws them as a transparent
      // shape with a black outline at the start size.
      SimpleSymbol nullSymbol = new SimpleSymbol {
        PointShape = rampPointShape,
        Color = Color.Transparent,
        OutlineColor = Color.Black,
        UseOutline = true,
        Size = size2D
      };

      var category2 = new PointCategory {
        FilterExpression = "[" + scheme.EditorSettings.FieldName + "] is Null",
        Symbolizer = new PointSymbolizer(nullSymbol),
        LegendText = Properties.Resources.Undefined
      };
      scheme.AddCategory(category2);
    }

    /// <summary>
    /// Setting SelectedItem to a name not in the list leaves it null, so the first column is chosen
    /// instead; a table with no columns makes SelectedIndex = 0 throw.
    /// </summary>
    private void UpdateFieldList(string preferredField) {
      comboBoxField.Items.Clear();
      foreach (DataColumn column in m_symbolLayer.FeatureLayer.DataSet.DataTable.Columns) {
        comboBoxField.Items.Add(column.ColumnName);
      }
      comboBoxField.SelectedItem = preferredField;
      if (comboBoxField.SelectedItem == null) {
        comboBoxField.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Both radio buttons sit in panelUniformOption, so they are exclusive and each handler fires
    /// on every switch.
    /// </summary>
    private void RadioButtonUniform_CheckedChanged(object sender, EventArgs e) {
      try {
        panelUniformSettings.Visible = radioButtonUniform.Checked;
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void RadioButtonRamp_CheckedChanged(object sender, EventArgs e) {
      try {
        // Ramp mode shows both the ramp settings and the field panel.
        panelRampSettings.Visible = radioButtonRamp.Checked;
        panelParameter.Visible = radioButtonRamp.Checked;
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }


    private void PanelUniformColor_Click(object sender, EventArgs e) {
      try {
        panelUniformColor.ChangeColor();
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void PanelUniformOutlineColor_Click(object sender, EventArgs e) {
      try {
        panelUniformOutlineColor.ChangeColor();
        if (checkBoxRampShowOutline.Checked) {
          UpdateRampPreview();
        }
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void PanelRampOutlineColor_Click(object sender, EventArgs e) {
      try {
        panelRampOutlineColor.ChangeColor();
        UpdateRampPreview();
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// The field is remembered before the dialog, because the list is rebuilt from the table's
    /// columns afterwards and that field is selected again.
    /// </summary>
    private void ButtonAddParameter_Click(object sender, EventArgs e) {
      try {
        string fieldName = comboBoxField.SelectedItem.ToString();
        var dataSettingsForm = new DataSettingsForm();
        dataSettingsForm.SetData(m_symbolLayer.FeatureLayer.DataSet.DataTable);
        dataSettingsForm.SetStationLayer(m_symbolLayer as StationGroupLayer);
        dataSettingsForm.ShowDialog();
        UpdateFieldList(fieldName);
        UpdateRampPreview();
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// The scheme built here is never assigned to the layer. Each bitmap is twice the symbol size
    /// with the origin moved to its centre, e.g. size 10 gives a 20x20 image drawn around (10,10);
    /// the null-value category appears as the last row.
    /// </summary>
    private void UpdateRampPreview() {
      if (m_loadingSettings) {
        return;
      }
      PointScheme scheme = new PointScheme();
      ApplyRampSymbology(scheme);

      m_rampSymbolData.Rows.Clear();
      foreach (PointCategory category in scheme.Categories) {
        ISymbol symbol = category.Symbolizer.Symbols[0];
        var image = new Bitmap(Convert.ToInt32(symbol.Size.Width * 2), Convert.ToInt32(symbol.Size.Height * 2));
        using (Graphics graphics = Graphics.FromImage(image)) {
          graphics.TranslateTransform((float)symbol.Size.Width, (float)symbol.Size.Height);
          symbol.Draw(graphics, 1);
        }
        m_rampSymbolData.Rows.Add(new object[] { image, category.LegendText });
      }
    }

    /// <summary>
    /// Shared by the ramp shape, outline, thickness, group count and start and end size controls.
    /// </summary>
    private void RampSettingChanged(object sender, EventArgs e) {
      try {
        UpdateRampPreview();
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Also fires while UpdateFieldList refills the list; the loading flag suppresses the preview
    /// only during SetSymbolSettings.
    /// </summary>
    private void ComboBoxField_SelectedIndexChanged(object sender, EventArgs e) {
      try {
        UpdateRampPreview();
      } catch (Exception ex) {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }
  }
}
