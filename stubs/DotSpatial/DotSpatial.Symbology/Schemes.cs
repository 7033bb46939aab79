// Stands in for DotSpatial.Symbology's schemes and categories (DotSpatial): a feature layer's
// symbology is a scheme holding categories, each a symbolizer for the features its filter
// expression (DataTable.Select syntax, e.g. "[ID]=-1") selects; the editor settings can break a
// numeric field into ranges with ramped colours and sizes, or into its unique values.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace DotSpatial.Symbology
{
    public enum ClassificationType
    {
        Custom,
        Quantities,
        UniqueValues
    }

    /// <summary>
    /// DotSpatial's editor settings also choose the interval method (natural breaks among others)
    /// and can snap or round the break values; this stub has none of these, so Quantities always
    /// gives equal-width ranges with their break values written exactly.
    /// </summary>
    public class FeatureEditorSettings
    {
        public string FieldName { get; set; } = string.Empty;
        public ClassificationType ClassificationType { get; set; } = ClassificationType.Quantities;
        public int NumBreaks { get; set; } = 5;
        public Color StartColor { get; set; } = Color.LightGreen;
        public Color EndColor { get; set; } = Color.DarkGreen;
        public double StartSize { get; set; } = 4;
        public double EndSize { get; set; } = 12;
        public bool UseColorRange { get; set; } = true;
        public bool UseSizeRange { get; set; }
        public bool HueSatLight { get; set; }
        public bool RampColors { get; set; } = true;
        public IFeatureSymbolizer TemplateSymbolizer { get; set; }
    }

    public interface ICategory
    {
        string LegendText { get; set; }
        object Tag { get; set; }
    }

    public interface IFeatureCategory : ICategory, ILegendItem
    {
        IFeatureSymbolizer Symbolizer { get; set; }
        string FilterExpression { get; set; }
        new string LegendText { get; set; }
        void SetColor(Color color);
        IFeatureCategory Copy();
    }

    public abstract class FeatureCategory : LegendItem, IFeatureCategory
    {
        protected FeatureCategory()
        {
            LegendType = LegendType.Symbol;
            LegendSymbolMode = SymbolMode.Symbol;
        }

        public string FilterExpression { get; set; }

        public object Tag { get; set; }

        public IFeatureSymbolizer Symbolizer
        {
            get { return GetSymbolizer(); }
            set { SetSymbolizer(value); }
        }

        protected abstract IFeatureSymbolizer GetSymbolizer();

        protected abstract void SetSymbolizer(IFeatureSymbolizer symbolizer);

        public void SetColor(Color color)
        {
            Symbolizer?.SetFillColor(color);
        }

        public IFeatureCategory Copy()
        {
            var copy = (FeatureCategory)MemberwiseClone();
            copy.SetSymbolizer(SymbolizerCopier.Copy(Symbolizer));
            return copy;
        }

        public override void LegendSymbolPainted(Graphics g, Rectangle box)
        {
            Symbolizer?.Draw(g, box);
        }

        /// <summary>The rows of the table this category draws (all of them without a filter).</summary>
        public DataRow[] SelectRows(DataTable table)
        {
            return string.IsNullOrWhiteSpace(FilterExpression) ? table.Rows.Cast<DataRow>().ToArray() : table.Select(FilterExpression);
        }
    }

    public interface IPointCategory : IFeatureCategory
    {
        new IPointSymbolizer Symbolizer { get; set; }
    }

    public class PointCategory : FeatureCategory, IPointCategory
    {
        private IPointSymbolizer m_symbolizer = new PointSymbolizer();

        public PointCategory()
        {
        }

        public PointCategory(IPointSymbolizer symbolizer)
        {
            m_symbolizer = symbolizer;
        }

        public new IPointSymbolizer Symbolizer
        {
            get { return m_symbolizer; }
            set { m_symbolizer = value; }
        }

        protected override IFeatureSymbolizer GetSymbolizer() => m_symbolizer;

        protected override void SetSymbolizer(IFeatureSymbolizer symbolizer) => m_symbolizer = (IPointSymbolizer)symbolizer;
    }

    public interface ILineCategory : IFeatureCategory
    {
        new ILineSymbolizer Symbolizer { get; set; }
    }

    public class LineCategory : FeatureCategory, ILineCategory
    {
        private ILineSymbolizer m_symbolizer = new LineSymbolizer();

        public LineCategory()
        {
        }

        public LineCategory(Color color, double width)
        {
            m_symbolizer = new LineSymbolizer(color, width);
        }

        public new ILineSymbolizer Symbolizer
        {
            get { return m_symbolizer; }
            set { m_symbolizer = value; }
        }

        protected override IFeatureSymbolizer GetSymbolizer() => m_symbolizer;

        protected override void SetSymbolizer(IFeatureSymbolizer symbolizer) => m_symbolizer = (ILineSymbolizer)symbolizer;
    }

    public interface IPolygonCategory : IFeatureCategory
    {
        new IPolygonSymbolizer Symbolizer { get; set; }
    }

    public class PolygonCategory : FeatureCategory, IPolygonCategory
    {
        private IPolygonSymbolizer m_symbolizer = new PolygonSymbolizer();

        public new IPolygonSymbolizer Symbolizer
        {
            get { return m_symbolizer; }
            set { m_symbolizer = value; }
        }

        protected override IFeatureSymbolizer GetSymbolizer() => m_symbolizer;

        protected override void SetSymbolizer(IFeatureSymbolizer symbolizer) => m_symbolizer = (IPolygonSymbolizer)symbolizer;
    }

    public interface IFeatureScheme : ILegendItem
    {
        FeatureEditorSettings EditorSettings { get; set; }
        IEnumerable<IFeatureCategory> GetCategories();
        void AddCategory(IFeatureCategory category);
        void RemoveCategory(ICategory category);
        void ClearCategories();
        void CreateCategories(DataTable table);
    }

    public abstract class FeatureScheme : LegendItem, IFeatureScheme
    {
        protected FeatureScheme()
        {
            LegendType = LegendType.Scheme;
            LegendSymbolMode = SymbolMode.None;
        }

        public FeatureEditorSettings EditorSettings { get; set; } = new FeatureEditorSettings();

        public abstract IEnumerable<IFeatureCategory> GetCategories();

        public abstract void AddCategory(IFeatureCategory category);

        public abstract void RemoveCategory(ICategory category);

        public abstract void ClearCategories();

        public override IEnumerable<ILegendItem> LegendItems => GetCategories().Where(c => c.LegendItemVisible);

        /// <summary>A category of this scheme's kind, drawn like the editor's template symbolizer.</summary>
        protected abstract IFeatureCategory CreateCategory(IFeatureSymbolizer template);

        /// <summary>
        /// Adds categories for the editor settings' field: equal ranges of its values (Quantities)
        /// or one per value (UniqueValues), with colours and sizes ramped from the start to the end
        /// values. Custom adds none.
        /// </summary>
        public void CreateCategories(DataTable table)
        {
            FeatureEditorSettings settings = EditorSettings;
            if (settings.ClassificationType == ClassificationType.Custom || table == null || !table.Columns.Contains(settings.FieldName))
            {
                return;
            }
            string field = "[" + settings.FieldName.ToUpper(CultureInfo.InvariantCulture) + "]";
            var classes = new List<Tuple<string, string>>();
            if (settings.ClassificationType == ClassificationType.UniqueValues)
            {
                foreach (object value in table.Rows.Cast<DataRow>().Select(r => r[settings.FieldName]).Where(v => v != DBNull.Value).Distinct().OrderBy(v => v))
                {
                    string literal = value is string text ? "'" + text.Replace("'", "''") + "'" : Convert.ToString(value, CultureInfo.InvariantCulture);
                    classes.Add(Tuple.Create(field + " = " + literal, Convert.ToString(value, CultureInfo.CurrentCulture)));
                }
            }
            else
            {
                double[] values = table.Rows.Cast<DataRow>().Select(r => r[settings.FieldName])
                    .Where(v => v != DBNull.Value && IsNumber(v)).Select(v => Convert.ToDouble(v, CultureInfo.InvariantCulture)).ToArray();
                if (values.Length == 0)
                {
                    return;
                }
                double min = values.Min(), max = values.Max();
                int breaks = Math.Max(1, settings.NumBreaks);
                // The step is the equal width of each range. For example, NumBreaks 5 over values
                // from 0 to 10 gives a step of 2 and the filters [X] >= 0 AND [X] < 2 up to [X] >=
                // 8 AND [X] <= 10. When every value is the same, the step is 0 and the loop stops
                // after one class of [X] >= v AND [X] <= v.
                double step = (max - min) / breaks;
                for (int i = 0; i < breaks && (i == 0 || step > 0); i++)
                {
                    double low = min + i * step;
                    double high = i == breaks - 1 || step == 0 ? max : min + (i + 1) * step;
                    string upper = i == breaks - 1 || step == 0 ? " <= " : " < ";
                    classes.Add(Tuple.Create(
                        field + " >= " + low.ToString("R", CultureInfo.InvariantCulture) + " AND " + field + upper + high.ToString("R", CultureInfo.InvariantCulture),
                        low.ToString("G4", CultureInfo.CurrentCulture) + " - " + high.ToString("G4", CultureInfo.CurrentCulture)));
                }
            }

            for (int i = 0; i < classes.Count; i++)
            {
                double fraction = classes.Count == 1 ? 0 : (double)i / (classes.Count - 1);
                IFeatureCategory category = CreateCategory(SymbolizerCopier.Copy(settings.TemplateSymbolizer));
                category.FilterExpression = classes[i].Item1;
                category.LegendText = classes[i].Item2;
                if (settings.UseColorRange)
                {
                    category.SetColor(Blend(settings.StartColor, settings.EndColor, fraction));
                }
                if (settings.UseSizeRange)
                {
                    double size = settings.StartSize + (settings.EndSize - settings.StartSize) * fraction;
                    if (category.Symbolizer is IPointSymbolizer point)
                    {
                        point.SetSize(new Size2D(size, size));
                    }
                    else if (category.Symbolizer is ILineSymbolizer line)
                    {
                        line.SetWidth(size);
                    }
                }
                AddCategory(category);
            }
        }

        private static bool IsNumber(object value)
        {
            return value is double || value is float || value is decimal || value is int || value is long || value is short || value is byte
                || double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        }

        private static Color Blend(Color from, Color to, double fraction)
        {
            return Color.FromArgb(
                (int)Math.Round(from.A + (to.A - from.A) * fraction),
                (int)Math.Round(from.R + (to.R - from.R) * fraction),
                (int)Math.Round(from.G + (to.G - from.G) * fraction),
                (int)Math.Round(from.B + (to.B - from.B) * fraction));
        }
    }

    /// <summary>A scheme of one kind of category.</summary>
    public abstract class FeatureScheme<TCategory> : FeatureScheme where TCategory : class, IFeatureCategory
    {
        public IList<TCategory> Categories { get; set; } = new List<TCategory>();

        public override IEnumerable<IFeatureCategory> GetCategories() => Categories;

        public override void AddCategory(IFeatureCategory category)
        {
            Categories.Add((TCategory)category);
        }

        public void AddCategory(TCategory category)
        {
            Categories.Add(category);
        }

        public override void RemoveCategory(ICategory category)
        {
            Categories.Remove(category as TCategory);
        }

        public override void ClearCategories()
        {
            Categories.Clear();
        }
    }

    public interface IPointScheme : IFeatureScheme
    {
        IList<IPointCategory> Categories { get; }
        void AddCategory(IPointCategory category);
    }

    public class PointScheme : FeatureScheme<IPointCategory>, IPointScheme
    {
        public PointScheme()
        {
            Categories.Add(new PointCategory());
        }

        protected override IFeatureCategory CreateCategory(IFeatureSymbolizer template)
        {
            return new PointCategory((template as IPointSymbolizer) ?? new PointSymbolizer());
        }
    }

    public class LineScheme : FeatureScheme<ILineCategory>
    {
        public LineScheme()
        {
            Categories.Add(new LineCategory());
        }

        protected override IFeatureCategory CreateCategory(IFeatureSymbolizer template)
        {
            return new LineCategory { Symbolizer = (template as ILineSymbolizer) ?? new LineSymbolizer() };
        }
    }

    public class PolygonScheme : FeatureScheme<IPolygonCategory>
    {
        public PolygonScheme()
        {
            Categories.Add(new PolygonCategory());
        }

        protected override IFeatureCategory CreateCategory(IFeatureSymbolizer template)
        {
            return new PolygonCategory { Symbolizer = (template as IPolygonSymbolizer) ?? new PolygonSymbolizer() };
        }
    }

    /// <summary>Label text from an expression such as "[Name]", written with its symbolizer.</summary>
    public class LabelCategory
    {
        public string Expression { get; set; } = string.Empty;

        public string FilterExpression { get; set; }

        public LabelSymbolizer Symbolizer { get; set; } = new LabelSymbolizer();

        /// <summary>The label of a row: each [Field] of the expression replaced by the row's value.</summary>
        public string GetLabelText(DataRow row)
        {
            string text = Expression ?? string.Empty;
            foreach (DataColumn column in row.Table.Columns)
            {
                string token = "[" + column.ColumnName + "]";
                if (text.IndexOf(token, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    text = ReplaceIgnoreCase(text, token, Convert.ToString(row[column], CultureInfo.CurrentCulture));
                }
            }
            return text;
        }

        private static string ReplaceIgnoreCase(string text, string token, string value)
        {
            int index;
            while ((index = text.IndexOf(token, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                text = text.Substring(0, index) + value + text.Substring(index + token.Length);
            }
            return text;
        }
    }

    public interface ILabelScheme
    {
        IList<LabelCategory> Categories { get; set; }
    }

    public class LabelScheme : ILabelScheme
    {
        public IList<LabelCategory> Categories { get; set; } = new List<LabelCategory> { new LabelCategory() };
    }

    /// <summary>Copies of symbolizers, so that categories made from a template do not share it.</summary>
    internal static class SymbolizerCopier
    {
        public static IFeatureSymbolizer Copy(IFeatureSymbolizer symbolizer)
        {
            switch (symbolizer)
            {
                case PointSymbolizer point:
                    return new PointSymbolizer { Symbols = point.Symbols.Select(CopySymbol).ToList(), ScaleMode = point.ScaleMode };
                case LineSymbolizer line:
                    return new LineSymbolizer { Strokes = line.Strokes.Select(CopyStroke).ToList(), IsVisible = line.IsVisible, ScaleMode = line.ScaleMode };
                case PolygonSymbolizer polygon:
                    return new PolygonSymbolizer
                    {
                        Patterns = polygon.Patterns.Select(CopyPattern).ToList(),
                        OutlineSymbolizer = (ILineSymbolizer)Copy(polygon.OutlineSymbolizer),
                        ScaleMode = polygon.ScaleMode
                    };
                default:
                    return symbolizer;
            }
        }

        private static ISymbol CopySymbol(ISymbol symbol)
        {
            var copy = symbol is Symbol s ? (ISymbol)s.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(s, null) : symbol;
            copy.Size = new Size2D(symbol.Size.Width, symbol.Size.Height);
            copy.Offset = new Position2D(symbol.Offset.X, symbol.Offset.Y);
            return copy;
        }

        private static IStroke CopyStroke(IStroke stroke)
        {
            return stroke is SimpleStroke s ? new SimpleStroke(s.Width, s.Color) { DashStyle = s.DashStyle } : stroke;
        }

        private static IPattern CopyPattern(IPattern pattern)
        {
            switch (pattern)
            {
                case SimplePattern simple: return new SimplePattern(simple.FillColor);
                case HatchPattern hatch: return new HatchPattern { HatchStyle = hatch.HatchStyle, ForeColor = hatch.ForeColor, BackColor = hatch.BackColor };
                default: return pattern;
            }
        }
    }
}
