// Stands in for DotSpatial.Symbology's layers (DotSpatial): ILayer, IGroup, ISelectable, the
// feature layer with its scheme, label layer, selection and drawn states, and the image layer.
// Drawing is done by the map layers of DotSpatial.Controls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Projections;
using NetTopologySuite.Geometries;

namespace DotSpatial.Symbology
{
    public enum SelectionMode
    {
        ContainsCentroid,
        Intersects,
        Contains
    }

    public class LayerEventArgs : EventArgs
    {
        public LayerEventArgs(ILayer layer)
        {
            Layer = layer;
        }

        public ILayer Layer { get; }
    }

    public interface ISelectable
    {
        event EventHandler SelectionChanged;
        bool SelectionEnabled { get; set; }
    }

    public interface ILayer : ILegendItem, ISelectable
    {
        event EventHandler RemoveItem;
        Extent Extent { get; }
        bool IsVisible { get; set; }
        IDataSet DataSet { get; }
        ProjectionInfo Projection { get; }
        void LockDispose();
        void UnlockDispose();
        bool IsDisposeLocked { get; }
        void Reproject(ProjectionInfo targetProjection);
    }

    public interface IGroup : ILayer
    {
        int Count { get; }
        void Add(ILayer layer);
        void Insert(int index, ILayer layer);
        bool Remove(ILayer layer);
    }

    /// <summary>A layer: its legend entry, visibility, selection and the data set behind it.</summary>
    public abstract class Layer : LegendItem, ILayer
    {
        private int m_disposeLocks;

        protected Layer()
        {
            LegendType = LegendType.Layer;
            LegendSymbolMode = SymbolMode.Checkbox;
            IsVisible = true;
        }

        public event EventHandler RemoveItem;

        public event EventHandler SelectionChanged;

        public virtual Extent Extent => DataSet?.Extent ?? new Extent();

        public virtual bool IsVisible { get; set; }

        public bool SelectionEnabled { get; set; } = true;

        public virtual IDataSet DataSet { get; protected set; }

        public ProjectionInfo Projection => DataSet?.Projection;

        public bool IsDisposeLocked => m_disposeLocks > 0;

        public void LockDispose()
        {
            m_disposeLocks++;
        }

        public void UnlockDispose()
        {
            m_disposeLocks--;
        }

        public virtual void Reproject(ProjectionInfo targetProjection)
        {
            DataSet?.Reproject(targetProjection);
        }

        /// <summary>Tells the listeners that the layer was taken off the map.</summary>
        public void OnRemoveItem()
        {
            RemoveItem?.Invoke(this, EventArgs.Empty);
        }

        protected void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Whether a feature is drawn, whether it is selected and which category draws it.</summary>
    public class FastDrawnState
    {
        public bool Selected { get; set; }

        public bool Visible { get; set; } = true;

        public IFeatureCategory Category { get; set; }
    }

    public interface ISelection
    {
        SelectionMode SelectionMode { get; set; }
        int Count { get; }
        void Clear();
        /// <summary>Selects the features in the region; affected is the extent of the newly selected ones.</summary>
        bool AddRegion(Envelope region, out Envelope affectedArea);
        List<IFeature> ToFeatureList();
        IFeatureSet ToFeatureSet();
    }

    public interface ILabelLayer
    {
        ILabelScheme Symbology { get; set; }
    }

    public interface IFeatureLayer : ILayer
    {
        new IFeatureSet DataSet { get; }
        IFeatureScheme Symbology { get; set; }
        IFeatureSymbolizer Symbolizer { get; set; }
        ILabelLayer LabelLayer { get; set; }
        bool ShowLabels { get; set; }
        ISelection Selection { get; }
        FastDrawnState[] DrawnStates { get; }
        IFeatureCategory GetCategory(IFeature feature);
        void SetCategory(IFeature feature, IFeatureCategory category);
        void SetVisible(IFeature feature, bool visible);
        void EditLabels();
    }

    public abstract class FeatureLayer : Layer, IFeatureLayer
    {
        private IFeatureScheme m_symbology;
        private readonly Dictionary<IFeature, FastDrawnState> m_states = new Dictionary<IFeature, FastDrawnState>();

        protected FeatureLayer(IFeatureSet featureSet)
        {
            base.DataSet = featureSet;
            LegendText = featureSet.Name;
            Selection = new FeatureSelection(this);
            m_symbology = CreateScheme(featureSet.FeatureType);
        }

        public new IFeatureSet DataSet => (IFeatureSet)base.DataSet;

        public override Extent Extent => DataSet.Extent;

        public IFeatureScheme Symbology
        {
            get { return m_symbology; }
            set
            {
                m_symbology = value ?? CreateScheme(DataSet.FeatureType);
                m_symbology.SetParentItem(this);
                foreach (FastDrawnState state in m_states.Values)
                {
                    state.Category = null;
                }
            }
        }

        /// <summary>The symbolizer of the first category.</summary>
        public IFeatureSymbolizer Symbolizer
        {
            get { return Symbology.GetCategories().FirstOrDefault()?.Symbolizer; }
            set
            {
                IFeatureCategory first = Symbology.GetCategories().FirstOrDefault();
                if (first != null)
                {
                    first.Symbolizer = value;
                }
            }
        }

        public ILabelLayer LabelLayer { get; set; }

        public bool ShowLabels { get; set; }

        public ISelection Selection { get; }

        public override IEnumerable<ILegendItem> LegendItems
        {
            get
            {
                List<IFeatureCategory> categories = Symbology.GetCategories().Where(c => c.LegendItemVisible).ToList();
                return categories.Count > 1 ? categories : Enumerable.Empty<ILegendItem>();
            }
        }

        /// <summary>The drawn state of each feature, by feature index.</summary>
        public FastDrawnState[] DrawnStates
        {
            // The array is built anew on every read, but its entries are the live per-feature
            // states. DotSpatial's FeatureLayer keeps drawn states only while DrawnStatesNeeded is
            // set, and gives null otherwise.
            get { return DataSet.Features.Select(StateOf).ToArray(); }
        }

        public override Size GetLegendSymbolSize() => new Size(16, 16);

        public override void LegendSymbolPainted(Graphics g, Rectangle box)
        {
            List<IFeatureCategory> categories = Symbology.GetCategories().ToList();
            if (categories.Count == 1)
            {
                categories[0].Symbolizer?.Draw(g, box);
            }
        }

        /// <summary>The category that draws the feature: the one set for it, else the last whose filter takes its row.</summary>
        public IFeatureCategory GetCategory(IFeature feature)
        {
            FastDrawnState state = StateOf(feature);
            if (state.Category != null && Symbology.GetCategories().Contains(state.Category))
            {
                return state.Category;
            }
            IFeatureCategory found = null;
            foreach (IFeatureCategory category in Symbology.GetCategories())
            {
                if (string.IsNullOrWhiteSpace(category.FilterExpression)
                    || (feature.DataRow != null && ((FeatureCategory)category).SelectRows(feature.DataRow.Table).Contains(feature.DataRow)))
                {
                    found = category;
                }
            }
            return found;
        }

        /// <summary>The category of each feature, with each filter evaluated once for the whole table.</summary>
        public Dictionary<IFeature, IFeatureCategory> GetCategories()
        {
            var result = new Dictionary<IFeature, IFeatureCategory>();
            Dictionary<DataRow, IFeature> lookup = DataSet.FeatureLookup;
            foreach (IFeature feature in DataSet.Features)
            {
                FastDrawnState state = StateOf(feature);
                if (state.Category != null && Symbology.GetCategories().Contains(state.Category))
                {
                    result[feature] = state.Category;
                }
            }
            foreach (IFeatureCategory category in Symbology.GetCategories())
            {
                IEnumerable<IFeature> features = string.IsNullOrWhiteSpace(category.FilterExpression)
                    ? DataSet.Features
                    : ((FeatureCategory)category).SelectRows(DataSet.DataTable).Where(lookup.ContainsKey).Select(r => lookup[r]);
                foreach (IFeature feature in features)
                {
                    if (StateOf(feature).Category == null || !Symbology.GetCategories().Contains(StateOf(feature).Category))
                    {
                        result[feature] = category;
                    }
                }
            }
            return result;
        }

        public void SetCategory(IFeature feature, IFeatureCategory category)
        {
            StateOf(feature).Category = category;
        }

        public void SetVisible(IFeature feature, bool visible)
        {
            StateOf(feature).Visible = visible;
        }

        /// <summary>Opens the label settings of the layer.</summary>
        public virtual void EditLabels()
        {
        }

        protected internal FastDrawnState StateOf(IFeature feature)
        {
            FastDrawnState state;
            if (!m_states.TryGetValue(feature, out state))
            {
                state = new FastDrawnState();
                m_states.Add(feature, state);
            }
            return state;
        }

        internal void RaiseSelectionChanged()
        {
            OnSelectionChanged();
        }

        private static IFeatureScheme CreateScheme(FeatureType type)
        {
            switch (type)
            {
                case FeatureType.Line: return new LineScheme();
                case FeatureType.Polygon: return new PolygonScheme();
                default: return new PointScheme();
            }
        }
    }

    /// <summary>The selected features of a feature layer, kept in its drawn states.</summary>
    public class FeatureSelection : ISelection
    {
        private readonly FeatureLayer m_layer;

        public FeatureSelection(FeatureLayer layer)
        {
            m_layer = layer;
        }

        public SelectionMode SelectionMode { get; set; } = SelectionMode.Intersects;

        public int Count => m_layer.DataSet.Features.Count(f => m_layer.StateOf(f).Selected);

        public void Clear()
        {
            bool changed = false;
            foreach (IFeature feature in m_layer.DataSet.Features)
            {
                changed |= m_layer.StateOf(feature).Selected;
                m_layer.StateOf(feature).Selected = false;
            }
            if (changed)
            {
                m_layer.RaiseSelectionChanged();
            }
        }

        public bool AddRegion(Envelope region, out Envelope affectedArea)
        {
            affectedArea = new Envelope();
            Geometry box = new GeometryFactory().ToGeometry(region);
            foreach (IFeature feature in m_layer.DataSet.Features)
            {
                if (feature.Geometry == null || m_layer.StateOf(feature).Selected)
                {
                    continue;
                }
                bool hit;
                switch (SelectionMode)
                {
                    case SelectionMode.ContainsCentroid:
                        hit = region.Contains(feature.Geometry.Centroid.Coordinate);
                        break;
                    case SelectionMode.Contains:
                        hit = region.Contains(feature.Geometry.EnvelopeInternal);
                        break;
                    default:
                        hit = region.Intersects(feature.Geometry.EnvelopeInternal) && box.Intersects(feature.Geometry);
                        break;
                }
                if (hit)
                {
                    m_layer.StateOf(feature).Selected = true;
                    affectedArea.ExpandToInclude(feature.Geometry.EnvelopeInternal);
                }
            }
            if (!affectedArea.IsNull)
            {
                m_layer.RaiseSelectionChanged();
                return true;
            }
            return false;
        }

        public List<IFeature> ToFeatureList()
        {
            return m_layer.DataSet.Features.Where(f => m_layer.StateOf(f).Selected).ToList();
        }

        /// <summary>A new feature set of copies of the selected features, with their attributes.</summary>
        public IFeatureSet ToFeatureSet()
        {
            var result = new FeatureSet(m_layer.DataSet.FeatureType) { Projection = m_layer.DataSet.Projection };
            result.DataTable = m_layer.DataSet.DataTable.Clone();
            foreach (IFeature feature in ToFeatureList())
            {
                IFeature copy = result.AddFeature(feature.Geometry.Copy());
                copy.DataRow.ItemArray = feature.DataRow?.ItemArray ?? copy.DataRow.ItemArray;
            }
            return result;
        }
    }

    public interface IImageLayer : ILayer
    {
        new IImageData DataSet { get; }
        IImageSymbolizer Symbolizer { get; set; }
    }

    public abstract class ImageLayer : Layer, IImageLayer
    {
        protected ImageLayer(IImageData imageData)
        {
            base.DataSet = imageData;
            LegendText = imageData?.Name;
        }

        public new IImageData DataSet => (IImageData)base.DataSet;

        public IImageSymbolizer Symbolizer { get; set; } = new ImageSymbolizer();

        protected void SetDataSet(IImageData imageData)
        {
            base.DataSet = imageData;
        }
    }
}
