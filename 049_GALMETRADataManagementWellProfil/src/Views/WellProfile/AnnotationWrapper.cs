/*
 * Wraps an IAnnotation so it can be edited as a set of properties. Each property carries Category,
 * DisplayName and Description attributes and reads or writes straight through to the wrapped
 * annotation, so changes apply to it at once. The font is the exception: it is kept as a
 * FriendlyFont copy, and its BaseFont is written back to the annotation on set. LineThickness is
 * forced into the range 1 to 20 before it is stored.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using GALMETRA.Common;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
	public class AnnotationWrapper
	{
		/// <summary>
		/// The wrapped annotation; every property except DisplayFont reads and writes it directly.
		/// </summary>
		private IAnnotation m_sourceAnnotation;
		private GALMETRA.Common.FriendlyFont m_displayFont = new FriendlyFont();

		public AnnotationWrapper(IAnnotation sourceAnnotation)
		{
			m_sourceAnnotation = sourceAnnotation;
			// Reads the source annotation's font, so a null sourceAnnotation fails here with a
			// NullReferenceException.
			m_displayFont = new FriendlyFont(m_sourceAnnotation.Font);
		}

		[Category("Annotation")]
		[DisplayName("Font"), Description("The font used to display text in this annotation.")]
		public GALMETRA.Common.FriendlyFont DisplayFont
		{
			// Returns the cached copy, so a font change made on the annotation elsewhere after
			// construction does not show here.
			get { return m_displayFont; }
			set
			{
				m_displayFont = value;
				// Writes the new font's BaseFont into the annotation so the copy and the
				// annotation stay in step.
				m_sourceAnnotation.Font = m_displayFont.BaseFont;
			}
		}

		[Category("Annotation")]
		[DisplayName("Text"), Description("The text display in this annotation.")]
		public string Text
		{
			get { return m_sourceAnnotation.Text; }
			set { m_sourceAnnotation.Text = value; }
		}

		[Category("Annotation")]
		[DisplayName("Text color"), Description("The color used to display the text in this annotation.")]
		public System.Drawing.Color TextColor
		{
			get { return m_sourceAnnotation.TextColor; }
			set { m_sourceAnnotation.TextColor = value; }
		}

		[Category("Annotation")]
		[DisplayName("Line color"), Description("The color used for the border and location indicator of this annotation.")]
		public System.Drawing.Color LineColor
		{
			get { return m_sourceAnnotation.LineColor; }
			set { m_sourceAnnotation.LineColor = value; }
		}

		[Category("Annotation")]
		[DisplayName("Box color"), Description("The color used to display the background and location indicator of this annotation.")]
		public System.Drawing.Color BoxColor
		{
			get { return m_sourceAnnotation.BoxColor; }
			set { m_sourceAnnotation.BoxColor = value; }
		}
		[Category("Annotation")]
		[DisplayName("Line thickness"), Description("The thickness of the border and location indicator line of this annotation.")]
		public float LineThickness
		{
			get { return m_sourceAnnotation.LineThickness; }
			set
			{
				// Out-of-range input is clamped, not rejected: -3 or 0 becomes 1, 25 becomes 20,
				// and 0.5 passes unchanged.
				if (value <= 0.0f)
				{
					m_sourceAnnotation.LineThickness = 1.0f;
				}
				else if (value > 20.0f)
				{
					m_sourceAnnotation.LineThickness = 20.0f;
				}
				else
				{
					m_sourceAnnotation.LineThickness = value;
				}
			}
		}

		[Category("Annotation")]
		[DisplayName("Show target"), Description("Whether or not to show a target location that this annotation refers to.")]
		[TypeConverter(typeof(System.ComponentModel.YesNoTypeConverter))]
		public bool ShowTarget
		{
			get { return m_sourceAnnotation.ShowTarget; }
			set { m_sourceAnnotation.ShowTarget = value; }
		}
	}
}
