/*
 * Hands out a 16-pixel coloured dot for each diagnostic status, drawing each one on first request
 * and caching it by the status name for later calls. The same Image instance goes to every caller,
 * so callers must not dispose it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALMETRA.Diagnostics.Constants;

namespace GALMETRA.Diagnostics.UI
{
    /// <summary>
    /// Small round icons for the status column: red error, orange warning, green pass, grey
    /// otherwise. Each is drawn once and shared.
    /// </summary>
    public static class StatusIcon
    {
        private static readonly Dictionary<string, Image> s_icons = new Dictionary<string, Image>();

        public static Image IconFor(SmartDiagnosticStatusEnum status)
        {
            // A null status gets its own cache entry and the grey dot.
            string key = status?.Name ?? string.Empty;
            // The lock lets several threads ask at once without drawing twice or corrupting the
            // dictionary.
            lock (s_icons)
            {
                if (!s_icons.TryGetValue(key, out Image icon))
                {
                    icon = Draw(ColorFor(status));
                    s_icons[key] = icon;
                }
                return icon;
            }
        }

        private static Color ColorFor(SmartDiagnosticStatusEnum status)
        {
            if (status == SmartDiagnosticStatusEnum.Error) return Color.Firebrick;
            if (status == SmartDiagnosticStatusEnum.Warning) return Color.Orange;
            if (status == SmartDiagnosticStatusEnum.Pass) return Color.ForestGreen;
            return Color.Gray;
        }

        private static Image Draw(Color color)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // A 12-pixel circle inset by 2 leaves a transparent margin around it in the
                // 16-pixel bitmap.
                g.FillEllipse(brush, 2, 2, 12, 12);
            }
            return bitmap;
        }
    }
}
