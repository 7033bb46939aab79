using System.Drawing;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Класс - описывающий цвет.
    /// </summary>
    public class ColorGL
    {
        /// <summary>
        /// Указатель на массив цветов.
        /// </summary>
        double[] colors = new double[4];

        #region Конструкторы
        /// <summary>
        /// Функция - конструктор цвета с базовыми настройками.
        /// </summary>
        public ColorGL()
        {
            // Default is opaque white; components are in the 0 to 1 range.
            colors[0] = 1;
            colors[1] = 1;
            colors[2] = 1;
            colors[3] = 1;
        }
        /// <summary>
        /// Функция - конструктор цвета.
        /// </summary>
        /// <param name="r">Красный цвет.</param>
        /// <param name="g">Зеленый цвет.</param>
        /// <param name="b">Синий цвет.</param>
        /// <param name="a">Альфа.</param>
        public ColorGL(double r, double g, double b, double a)
        {
            colors[0] = r;
            colors[1] = g;
            colors[2] = b;
            colors[3] = a;
        }
        /// <summary>
        /// Функция - конструктор цвета по цвету Windows.
        /// </summary>
        public ColorGL(Color color)
        {
            // Scales 0 to 255 byte channels to 0 to 1, so 128 becomes about 0.502.
            colors[0] = color.R / 255.0;
            colors[1] = color.G / 255.0;
            colors[2] = color.B / 255.0;
            colors[3] = color.A / 255.0;
        }
        /// <summary>
        /// Функция - конструктор копирования цвета.
        /// </summary>
        public ColorGL(ColorGL color)
        {
            colors[0] = color.colors[0];
            colors[1] = color.colors[1];
            colors[2] = color.colors[2];
            colors[3] = color.colors[3];
        }
        #endregion

        #region Поля классов
        /// <summary>
        /// Always returns the default colour, not a conversion of the stored components.
        /// </summary>
        public Color WindowsColor
        {
            get
            {
                return default(Color);
            }
        }
        /// <summary>
        /// Returns the live array, so writes through it change this colour.
        /// </summary>
        public double[] Colors
        {
            get { return colors; }
        }
        #endregion
    }
}
