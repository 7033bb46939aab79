/*
 * Folder record for reports: an id, a name, an optional parent folder id and a report type fixed
 * when constructed.
 */
using System;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.ReportEditor.Data;

namespace GALMETRA.DataManagement.ReportEditor
{
    internal class ReportFolder : IFolder
    {
        /// <summary>
        /// -1 until an id is given, either through the two-argument constructor or the setter.
        /// </summary>
        private int m_id = -1;
        private string m_name = string.Empty;
        /// <summary>
        /// Null until set, with no default parent.
        /// </summary>
        private int? m_parentId;
        private readonly ReportType m_type = ReportType.Unknown;

        public ReportFolder(ReportType type)
            : this(-1, type)
        {
        }

        public ReportFolder(int id, ReportType type)
        {
            m_id = id;
            m_type = type;
        }

        public ReportType Type => m_type;

        public int Id
        {
            get => m_id;
            set => m_id = value;
        }

        public string Name
        {
            get => m_name;
            set => m_name = value;
        }

        public int? ParentFolderId
        {
            get => m_parentId;
            set => m_parentId = value;
        }
    }
}
