/*
 * Lists fifteen validation result codes with fixed integer values from 0 to 14.
 */
namespace GALMETRA.DataManagement.QuickChecker {
    public enum ValidationCode {
        /// <summary>
        /// Zero is the enum default, so an unassigned ValidationCode reads as Valid.
        /// </summary>
        Valid = 0,
        Unique = 1,
        DataNotInTheList = 2,
        RequiredButNullValue = 3,
        NotUnique = 4,
        NotNumeric = 5,
        NotDateTime = 6,
        InvalidDataType = 7,
        OutOfRangeData = 8,
        NotGreaterThanValue = 9,
        NotGreaterOrEqualValue = 10,
        NotLessThanValue = 11,
        NotLessOrEqualValue = 12,
        NotValidBoolean = 13,
        TooLongString = 14,
    }
}
