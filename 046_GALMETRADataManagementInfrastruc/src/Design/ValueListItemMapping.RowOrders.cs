namespace GALMETRA.DataManagement.Infrastructure.Library.Design
{
    public partial class ValueListItemMapping
    {
        /// <summary>
        /// Must match the row order built in InitializeMappingTable; rows 2 and 3 are ListEditor
        /// only.
        /// </summary>
        public const int ROW_VALUE = 0;
        public const int ROW_IMAGE = 1;
        public const int ROW_DESCRIPTION =2;
        public const int ROW_VISIBLE=3;
    }
}
