using System.ComponentModel;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// Which interpretation a well construction column draws as its lithology and on which side.
	/// </summary>
	public class LithologySettings
	{
		[DisplayName("Location")]
		[Description("Where to draw the lithology in relation to the well")]
		public StratigraphyLocation Location { get; set; } = StratigraphyLocation.BothSides;

		[DisplayName("Stratigraphy")]
		[Description("Which interpretation to draw")]
		public InterpretationType Stratigraphy { get; set; } = InterpretationType.Geology;

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
