/*
 * Defines the string operator tokens used in conditions, with two helpers. Internationalize maps a
 * token to its localized resource label, and IsUnary tells whether the token takes no comparison
 * value.
 */
namespace GALMETRA.DataManagement.Chemistry {
    using System;

    public class Operators {
        public const string StartsWith = "StartsWith";
        public const string EndsWith = "EndsWith";
        public const string Contains = "Contains";
        public const string DoesNotContain = "DoesNotContain";
        public const string IsNull = "IsNull";
        public const string IsNotNull = "IsNotNull";

        /// <summary>
        /// Compares with ordinal Equals. "=" and "!=" plus the six named tokens get resource text,
        /// and any other string comes back unchanged, e.g. "&lt;" stays "&lt;". A null op throws
        /// NullReferenceException on the first Equals.
        /// </summary>
        public static string Internationalize(string op) {
            if(op.Equals("=")) {
                return GALMETRA.DataManagement.Core.Properties.Resources.EqualTo;
            } else if(op.Equals("!=")) {
                return GALMETRA.DataManagement.Core.Properties.Resources.NotEqualTo;
            } else if(op.Equals(StartsWith)) {
                return GALMETRA.DataManagement.Core.Properties.Resources.StartsWith;
            } else if(op.Equals(EndsWith)) {
                return GALMETRA.DataManagement.Core.Properties.Resources.EndsWith;
            } else if(op.Equals(Contains)) {
                return GALMETRA.DataManagement.Core.Properties.Resources.Contains;
            } else if(op.Equals(DoesNotContain)) {
                return GALMETRA.DataManagement.Core.Properties.Resources.DoesNotContain;
            } else if(op.Equals(IsNull)) {
                return GALMETRA.DataManagement.Core.Properties.Resources.IsNull;
            } else if(op.Equals(IsNotNull)) {
                return GALMETRA.DataManagement.Core.Properties.Resources.IsNotNull;
            } else {
                return op;
            }
        }

        public static bool IsUnary(string op) {
            // Calling Equals on the constants means a null op does not throw; it simply yields
            // false.
            if(IsNull.Equals(op) || IsNotNull.Equals(op)) {
                return true;
            } else {
                return false;
            }
        }
    }
}
