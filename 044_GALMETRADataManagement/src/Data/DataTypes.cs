using System;
using GALMETRA.DataManagement.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace GALMETRA.DataManagement.Data
{ 
    public enum CompareType {
        StructureOnly = 0,
        StructureAndRelationships = 1,
        StructureAndView = 2,
        /// <summary>
        /// 1 | 2 = 3, so a bitwise test for either part is true here. StructureOnly is 0 and has no
        /// bit to test.
        /// </summary>
        Everything = StructureAndRelationships | StructureAndView,
        /// <summary>
        /// Other names the callers use: Structure and Structural compare the structure only,
        /// Exact compares everything.
        /// </summary>
        Structure = StructureOnly,
        Structural = StructureOnly,
        Exact = Everything
    }

    public enum DataProviderType
    {
        MSSQLServer2012,
        MSSQLServer2012LocalDB,
        MSAccess2010,
        SQLite,
        /// <summary>
        /// A SQL database in the cloud, named by the core's data source type "CloudSQLDatabase".
        /// DataManager opens no provider for it.
        /// </summary>
        CloudSQLDatabase
    }

    public static class DataProviderNames{
        
        /// <summary>
        /// Exact comparisons must keep the ® and ™ symbols.
        /// </summary>
        public const string MSSQLServer2012 = "Microsoft® SQL Server™ 2012";
        public const string MSSQLServer2012LocalDB = "Microsoft® SQL Server™ 2012 Local DB";
        public const string MSAccess2010 = "Microsoft® Access";
        public const string SQLite = "SQLite";
    }

    /// <summary>
    /// Values start at 0 in declaration order (String = 0, Geometry = 14, Unknown = 15). No value
    /// has a second name: ToString and the serialized templates must give the one name.
    /// </summary>
    public enum DataType
    {
        String,
        Byte, 
        SmallInteger, 
        Integer,
        BigInteger,
        Single, 
        Double, 
        Boolean, 
        Date,
        Time,
        DateTime,
        Image,
        Binary,
        Geography,
        Geometry,
        /// <summary>
        /// No type given (a constant whose type is not known); parameters of this type are bound
        /// without one.
        /// </summary>
        Unknown,
        /// <summary>
        /// A geography column holding points; read and written like Geography.
        /// </summary>
        GEOGRAPHY_POINT
    }
}
