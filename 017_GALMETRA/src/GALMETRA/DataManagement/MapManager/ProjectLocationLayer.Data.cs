using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Symbology;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager.Converters;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The data side of a station based layer: its features made again from the projected data,
    /// drawn by symbol type, with callouts; and its removal from the map.
    /// </summary>
    public abstract partial class ProjectLocationLayer : ICustomLayer
    {
        /// <summary>
        /// Makes the features again from the layer's data (rows without coordinates are left
        /// out), gives sample layers their samples' symbols and remakes the callouts.
        /// </summary>
        public void UpdateLayerData()
        {
            DataTable table = GetProjectedData();
            if (table == null)
            {
                return;
            }
            FeatureConverter.FillPoints(this.m_features, table);
            if (string.IsNullOrEmpty(this.m_layer.LegendText))
            {
                this.m_layer.LegendText = this.DefaultLegendText;
            }
            this.m_layer.IsVisible = this.Visible;

            if (this.SymbolType == SymbolType.Sample)
            {
                this.ApplySampleSymbols();
            }
            if (this.m_layer.Symbology is IPointScheme pointScheme)
            {
                this.AddPlotLegendEntries(pointScheme);
            }
            this.UpdateCallouts();
            this.m_map.Invalidate();
        }

        /// <summary>Takes the layer and its callouts off the map.</summary>
        public void DetachLayer()
        {
            this.RemoveCallouts();
            if (this.m_map.Layers.Contains(this.m_layer))
            {
                this.m_map.Layers.Remove(this.m_layer);
            }
            this.m_map.Invalidate();
        }

        /// <summary>
        /// Draws each sample with the symbol assigned to it (its Symbol column), the default
        /// symbol for samples without one.
        /// </summary>
        private void ApplySampleSymbols()
        {
            if (!this.m_features.DataTable.Columns.Contains("Symbol"))
            {
                return;
            }
            var scheme = new PointScheme();
            scheme.ClearCategories();
            var categories = new Dictionary<int, PointCategory>();
            foreach (IFeature feature in this.m_features.Features)
            {
                object value = feature.DataRow["Symbol"];
                int symbolId = value == DBNull.Value ? -1 : Convert.ToInt32(value);
                PointCategory category;
                if (!categories.TryGetValue(symbolId, out category))
                {
                    Core.Services.Symbol symbol = symbolId < 0 ? ChemicalServices.Symbols.GetDefaultSymbol() : ChemicalServices.Symbols.GetSymbol(symbolId) ?? ChemicalServices.Symbols.GetDefaultSymbol();
                    Image image = symbol.GetImage();
                    category = new PointCategory(new PointSymbolizer(image, image.Width))
                    {
                        LegendText = string.IsNullOrEmpty(symbol.Label) ? symbolId.ToString() : symbol.Label,
                        FilterExpression = symbolId < 0 ? "[Symbol] is Null" : "[Symbol]=" + symbolId
                    };
                    categories.Add(symbolId, category);
                    scheme.AddCategory(category);
                }
            }
            this.m_layer.Symbology = scheme;
        }
    }
}
