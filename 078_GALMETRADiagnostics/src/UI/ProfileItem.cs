using System;
using GALMETRA.Diagnostics.Profiles;

namespace GALMETRA.Diagnostics.UI
{
    /// <summary>
    /// An entry of the profile dropdown: the name shown, where the profile comes from and how to
    /// load it.
    /// </summary>
    public class ProfileItem
    {
        public ProfileItem(string displayName, string origin, Func<Profile> loader)
        {
            DisplayName = displayName;
            Origin = origin;
            Loader = loader;
        }

        public string DisplayName { get; }

        /// <summary>
        /// File path of an external profile, or "embedded:" and the file name.
        /// </summary>
        public string Origin { get; }

        /// <summary>
        /// Reads the profile each time it is called; errors reach the caller.
        /// </summary>
        public Func<Profile> Loader { get; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
