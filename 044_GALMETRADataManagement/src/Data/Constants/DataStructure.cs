/*
 * Holds the database table and column names as string constants, one nested type per table, with
 * TableName naming the table and the other members naming its columns. Queries and row readers can
 * use these names in place of literals, so a renamed column needs only its constant changed here.
 * Because they are const, each value is copied into the calling code at compile time, so callers
 * in other assemblies see a change only after they are rebuilt.
 */
namespace GALMETRA.DataManagement.Data.Constants {
    
    
    /// <summary>
    /// Has no instance members; its nested types are read only through their constants, as
    /// DataStructure.Unit.Name.
    /// </summary>
    public class DataStructure {

        /// <summary>
        /// ViewTable is a class and the other tables are structs; both are read the same way, as
        /// Type.Constant.
        /// </summary>
        public class ViewTable {

            public const string TableName = "ViewTable";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string Alias = "Alias";

            public const string Description = "Description";

            public const string Order = "Order";

            public const string ViewCategory_Id = "ViewCategory_Id";

            public const string Visible = "Visible";
        }

        public struct DatabaseProperty {

            public const string TableName = "DatabaseProperty";

            public const string Key = "Key";

            public const string Value = "Value";
        }

        public struct Unit {

            public const string TableName = "Unit";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string ShortName = "ShortName";

            public const string Multiplier = "Multiplier";

            public const string Offset = "Offset";

            /// <summary>
            /// The member name drops the underscore, but the stored column name keeps it:
            /// UnitCategoryId holds "UnitCategory_Id".
            /// </summary>
            public const string UnitCategoryId = "UnitCategory_Id";

            public const string Default = "Default";

            public const string Base = "Base";
        }

        public struct UnitCategory {

            public const string TableName = "UnitCategory";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string Description = "Description";
        }

        public struct ViewCategory {

            public const string TableName = "ViewCategory";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string Default = "Default";

            public const string Description = "Description";

            public const string Order = "Order";

            public const string ViewId = "View_Id";

            public const string Visible = "Visible";
        }

        public struct ViewField {

            public const string TableName = "ViewField";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string Alias = "Alias";

            public const string Description = "Description";

            public const string DisplayFormat = "DisplayFormat";

            public const string Hyperlink = "Hyperlink";

            public const string ListRequired = "ListRequired";

            public const string Order = "Order";

            /// <summary>
            /// Unlike the other reference columns of this table, the stored name has no underscore:
            /// the value is "UnitId".
            /// </summary>
            public const string UnitId = "UnitId";

            public const string ViewListId = "ViewList_Id";

            public const string ViewTableId = "ViewTable_Id";

            public const string Visible = "Visible";
        }

        public struct ViewList {

            public const string TableName = "ViewList";

            public const string Id = "Id";

            public const string Name = "Name";

            public const string Description = "Description";

            public const string Type = "Type";
        }

        public struct ViewListItem {

            public const string TableName = "ViewListItem";

            public const string Id = "Id";

            public const string Description = "Description";

            /// <summary>
            /// Here the member keeps the underscore of its stored name "List_Id", unlike
            /// ViewCategory.ViewId or ViewField.ViewListId.
            /// </summary>
            public const string List_Id = "List_Id";

            public const string Image = "Image";

            public const string Value = "Value";

            public const string Visible = "Visible";
        }
    }
}
