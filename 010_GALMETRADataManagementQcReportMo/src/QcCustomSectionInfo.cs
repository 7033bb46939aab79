namespace GALMETRA.DataManagement.QcReportModule
{
    using Newtonsoft.Json.Linq;
    using System;

    /// <summary>
    /// Catalogue entry for one user-defined report section. The body content
    /// lives per-template in its builder data; this is just the identity +
    /// editing kind.
    /// </summary>
    public sealed class QcCustomSectionInfo
    {
        public const string IdPrefix = "custom:";
        public const string KindNote = "note";

        public QcCustomSectionInfo() { }

        public QcCustomSectionInfo(string id, string title, string kind)
        {
            Id = id;
            Title = title;
            Kind = kind;
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public string Kind { get; set; } = KindNote;

        /// <summary>
        /// Null never counts as custom. The match is ordinal and case-sensitive, so "Custom:x" is
        /// not a custom id.
        /// </summary>
        public static bool IsCustomId(string id)
            => id != null && id.StartsWith(IdPrefix, StringComparison.Ordinal);

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so every id is "custom:" followed by
        /// 32 characters.
        /// </summary>
        public static string NewId() => IdPrefix + Guid.NewGuid().ToString("N");

        // Shared config accessor for the section's body text.
        public const string BodyKey = "body";

        /// <summary>
        /// A null config or a missing "body" key both give an empty string, never null.
        /// </summary>
        public static string BodyOf(JObject config)
            => (string)config?[BodyKey] ?? string.Empty;
    }
}
