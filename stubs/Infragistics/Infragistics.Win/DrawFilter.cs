// Stands in for Infragistics.Win.IUIElementDrawFilter, DrawPhase and UIElementDrawParams (added for the
// UltraWinTree stand-in): a draw filter is asked, for each element a control draws, which phases it
// wants, and may then draw over the element (or instead of it) with the control's Graphics.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    [Flags]
    public enum DrawPhase { None = 0, BeforeDrawElement = 1, AfterDrawElement = 2 }

    public struct UIElementDrawParams
    {
        public UIElementDrawParams(Graphics graphics, UIElement element) { Graphics = graphics; Element = element; }
        public Graphics Graphics { get; }
        public UIElement Element { get; }
    }

    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        /// <summary>Draws for a phase; true before the element means the control draws nothing more of it.</summary>
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }
}
