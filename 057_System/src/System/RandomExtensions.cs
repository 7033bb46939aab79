using System.Drawing;

namespace System
{
	public static class RandomExtensions
	{
		public static Color NextColor(this Random random)
		{
			int length = Enum.GetNames(typeof(KnownColor)).Length;
			// KnownColor values start at 1, so shifting Next(length) by one yields 1 to length.
			return Color.FromKnownColor((KnownColor)(random.Next(length) + 1));
		}

		/// <summary> Generates a random Color that has at least one component that is not too dark. </summary>
		public static Color NextNonBlackColor(this Random random)
		{
			int tooDarkThreshold = 50;
			int[] rgb = { random.Next(256), random.Next(256), random.Next(256) };
			if (rgb[0] < tooDarkThreshold && rgb[1] < tooDarkThreshold && rgb[2] < tooDarkThreshold)
			{
				int index = random.Next(3); //Randomly select one of the channels
				// Next(206) gives 0 to 205, so the channel lands in 50 to 255 and the colour is no
				// longer too dark.
				rgb[index] = random.Next(256 - tooDarkThreshold) + tooDarkThreshold; // Replace it with a number from tooDarkThreshold to 256 (255 is max)
			}
			return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
		}
	}
}
