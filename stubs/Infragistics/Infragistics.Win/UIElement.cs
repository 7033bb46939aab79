// Stands in for Infragistics.Win.UIElement: a drawn part of a control (grid, row, cell, header)
// with its bounds, its parent and the objects it shows (its contexts).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    public partial class UIElement
    {
        readonly List<object> contexts = new List<object>();
        public UIElement(UIElement parent, Rectangle rect, params object[] contexts)
        {
            Parent = parent; Rect = rect;
            foreach (var c in contexts) if (c != null) this.contexts.Add(c);
        }
        public UIElement Parent { get; }
        public Rectangle Rect { get; }
        /// <summary>The first shown object (cell, row, header) that can be selected.</summary>
        public virtual object SelectableItem => contexts.Count > 0 ? contexts[0] : null;
        public object GetContext(Type type)
        {
            foreach (var c in contexts) if (type.IsInstanceOfType(c)) return c;
            return Parent?.GetContext(type);
        }
        /// <summary>The deepest element at a point in control coordinates.</summary>
        public virtual UIElement ElementFromPoint(Point point) => Rect.Contains(point) ? this : null;
    }

    public partial class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }
        public UIElement Element { get; }
    }
    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);
}
