using System.Collections.Generic;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public class Shapes
    {
        public const string Triangle = "A";
        public const string UpsideDownTriangle = "B";
        public const string Circle = "C";
        public const string Square = "D";
        public const string Diamond = "E";
        public const string Plus = "F";
        public const string Cross = "G";
        public const string Asterisk = "H";
        public const string LineStar = "I";
        public const string Star = "J";
        public const string FilledReticle = "K";
        public const string Target = "L";
        public const string Reticle = "M";
        public const string HalfBox = "N";
        public const string VerticleDiamond = "O";
        public const string HorizontalDiamond = "P";

        /// <summary>
        /// Returns true for ten codes. Plus, Cross, Asterisk, LineStar, Target and Reticle return
        /// false, and so does null or any unknown string.
        /// </summary>
        public static bool HasFill(string shape)
        {
            switch (shape)
            {
                case Triangle:
                case UpsideDownTriangle:
                case Circle:
                case Square:
                case Diamond:
                case Star:
                case FilledReticle:
                case HalfBox:
                case VerticleDiamond:
                case HorizontalDiamond:
                    return true;
            }
            return false;
        }

        public static List<string> GetAll()
        {
            List<string> shapes = new List<string>();
            // 65 is 'A' and 80 is 'P', giving sixteen one-letter strings that match the constants.
            // A new shape code needs this bound raised as well.
            for (int i = 65; i <= 80; i++)
                shapes.Add(((char)i).ToString());

            return shapes;
        }
    }
}
