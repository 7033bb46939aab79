// Stands in for the shared enumerations of Infragistics.Win (appearance, borders, alignment).
namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum UIElementBorderStyle { Default, None, Solid, Dotted }
    /// <summary>
    /// Infragistics' GradientStyle has further styles, such as Circular and Rectangular, that this
    /// stub leaves out.
    /// </summary>
    public enum GradientStyle { Default, Horizontal, Vertical, ForwardDiagonal, Elliptical }
    public enum GradientAlignment { Default, Element }
    public enum TextTrimming { Default, EllipsisCharacter }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum HeaderStyle { Default, WindowsXPCommand }
    public enum Alpha { Default, Transparent, UseAlphaLevel }
    public enum ImageBackgroundStyle { Default, Stretched }
}
