/*
 * Holds string constants that name XML elements and attributes, so every piece of code that uses
 * them shares one spelling. XmlDef covers settings, layers, pages, maps, stations, shapes and
 * connection details. The QueryXML classes name the parts of a query document: a Root element with
 * Select, Where, Having, GroupBy and SubQueries sections made of Item elements, plus the
 * attributes of each kind of item. All members are const, so their values are compiled into every
 * caller, and changing one means rebuilding those callers.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Interface
{
    public class XmlDef
    {
        /// <summary>
        /// Some texts appear twice, once as an element constant and once as an attribute constant:
        /// Coordinate, Label, LogoImage, Unit, UserName, Password, Port, FtpSite and WebURL.
        /// Changing one of the pair leaves the other unchanged.
        /// </summary>
        public const string XmlNode_Coordinate = "Coordinate";
        public const string XmlNode_Item = "Item";

        public const string XmlNode_Title = "Title";

        public const string XmlNode_Fields = "Fields";
        public const string XmlNode_Field = "Field";

        public const string XmlNode_Settings = "Settings";

        /// <summary>
        /// This constant and QueryXMLNode.select share the text Select but are separate constants.
        /// </summary>
        public const string XmlNode_Select = "Select";

        public const string XmlAttr_ID = "ID";
        public const string XmlAttr_DefaultUnit = "Default_Unit";
        public const string XmlAttr_Type = "Type";
        public const string XmlAttr_Width = "Width";
        public const string XmlAttr_Height = "Height";
        public const string XmlAttr_Value = "Value";
        public const string XmlAttr_Alias = "Alias";

        public const string XmlNode_Layers = "Layers";
        public const string XmlNode_Layer = "Layer";

        public const string XmlAttr_CoordinateType = "CoordinateType";
        public const string XmlAttr_Coordinate = "Coordinate";
        public const string XmlAttr_Unit = "Unit";
        public const string XmlAttr_Extent_X1 = "Extent_X1";
        public const string XmlAttr_Extent_Y1 = "Extent_Y1";
        public const string XmlAttr_Extent_X2 = "Extent_X2";
        public const string XmlAttr_Extent_Y2 = "Extent_Y2";
        public const string XmlAttr_Path = "Path";
        public const string XmlAttr_Name = "Name";
        public const string XmlAttr_LayerType = "LayerType";
        public const string XmlAttr_Visible = "Visible";


        public const string XmlNode_Pages = "Pages";

        public const string XmlNode_Page = "Page";

        public const string XmlNode_Label = "Label";
        public const string XmlNode_Contacts = "Contacts";

        public const string XmlNode_Description = "Description";

        public const string XmlNode_QuickLinks = "QuickLinks";
        public const string XmlNode_Logo = "Logo";
        public const string XmlNode_LogoImage = "LogoImage";

        /// <summary>
        /// The constant is called OnlineDestination but the element text is Destination, so code
        /// and XML have to be searched by different words.
        /// </summary>
        public const string XmlNode_OnlineDestination = "Destination";

        public const string XmlNode_StationData = "StationData";
        public const string XmlNode_StationGroup = "StationGroup";
        public const string XmlNode_Query = "Query";
        public const string XmlNode_Record = "Record";

        public const string XmlNode_Maps = "Maps";
        public const string XmlNode_Map = "Map";

        public const string XmlNode_General = "General";

        public const string XmlNode_Stations = "Stations";
        public const string XmlNode_Station = "Station";

        public const string XmlNode_GroundWaterLevel = "GroundWaterLevel";
        public const string XmlNode_Screen = "Screen";

        public const string XmlNode_Folder = "Folder";

        public const string XmlNode_PublicFTP = "PublicFTP";
        public const string XmlNode_FTPConnection = "FTPConnection";
        public const string XmlNode_UserName = "UserName";
        public const string XmlNode_Password = "Password";
        public const string XmlNode_Port = "Port";
        public const string XmlNode_FtpSite = "FtpSite";
        public const string XmlNode_WebURL = "WebURL";

        public const string XmlAttr_Label = "Label";
        public const string XmlAttr_ProjectName = "ProjectName";
        public const string XmlAttr_Desc = "Desc";
        public const string XmlAttr_Contact = "Contact";
        public const string XmlAttr_LogoImage = "LogoImage";

        public const string XmlAttr_Time = "Time";

        public const string XmlAttr_Elevation = "Elevation";
        public const string XmlAttr_ElevationUnit = "ElevationUnit";
        public const string XmlAttr_Precision = "Precision";

        public const string XmlAttr_AutoLaunch = "AutoLaunch";

        public const string XmlAttr_DestinationType = "DestinationType";
        public const string XmlAttr_UserName = "UserName";
        public const string XmlAttr_Password = "Password";
        public const string XmlAttr_Port = "Port";
        public const string XmlAttr_FtpSite = "FtpSite";
        public const string XmlAttr_WebURL = "WebURL";

        public const string XmlNode_Shape = "Shape";
        public const string XmlNode_Data = "Data";
        public const string XmlNode_Point = "Point";
        public const string XmlNode_Polyline = "Polyline";
        public const string XmlNode_Polygon = "Polygon";
        public const string XmlNode_Part = "Part";

        public const string XmlAttr_ShapeType = "ShapeType";
        public const string XmlAttr_XCenter = "XCenter";
        public const string XmlAttr_YCenter = "YCenter";
        public const string XmlAttr_ZoomLevel = "ZoomLevel";
        public const string XmlAttr_X = "X";
        public const string XmlAttr_Y = "Y";
        public const string XmlAttr_Color = "Color";

        public const string XmlNode_Project = "Project";
        public const string XmlNode_Unit = "Unit";

        public const string XmlAttr_Depth = "Depth";
        public const string XmlAttr_TOC = "TOC";
        /// <summary>
        /// The constant name and its text differ: the attribute is written Depth_to_WL_from.
        /// </summary>
        public const string XmlAttr_DepthToWaterLevel = "Depth_to_WL_from";
    }

    /// <summary>
    /// Element names of the query document. The constants are lowercase while their texts are
    /// capitalised, e.g. root is Root. XML names are case-sensitive, so the exact text matters.
    /// </summary>
    public class QueryXMLNode
    {
        public const string root = "Root";
        public const string select = "Select";
        public const string where = "Where";
        public const string having = "Having";
        public const string groupBy = "GroupBy";
        public const string subqueries = "SubQueries";
        public const string subquery = "SubQuery";
        public const string item = "Item";
    }

    public class QueryXMLRoot
    {
        public const string name = "Name";
        public const string sql = "SQL";
        /// <summary>
        /// The constant is useProjectedCoordinates but the attribute text is Convert.
        /// </summary>
        public const string useProjectedCoordinates = "Convert";
        public const string dataFilterBased = "dataFilterBased";
        public const string isUnion = "IsUnion";
    }

    public class QueryXMLSelectItem
    {
        public const string function = "Function";
        public const string value = "Value";
        public const string alias = "Alias";
        /// <summary>
        /// orderBy stands for the attribute text Order.
        /// </summary>
        public const string orderBy = "Order";
        public const string required = "Required";
    }

    public class QueryXMLWhere
    {
        /// <summary>
        /// Constant names and texts differ: sourceCondition is written Group and sourceStationGroup
        /// is written Source.
        /// </summary>
        public const string sourceCondition = "Group";
        public const string sourceStationGroup = "Source";
    }

    public class QueryXMLWhereItem
    {
        public const string field = "Field";
        /// <summary>
        /// In where items the condition attribute is Calc, while QueryXMLHavingItem.condition is
        /// Condition, so the two cannot be used in place of each other.
        /// </summary>
        public const string condition = "Calc";
        public const string value = "Value";
        public const string link = "Link";
        public const string left = "Left";
        public const string right = "Right";
    }

    public class QueryXMLHavingItem
    {
        /// <summary>
        /// Having items add a Function attribute to the field, condition and value attributes, and
        /// use the same Left, Right and Link texts as where items.
        /// </summary>
        public const string function = "Function";
        public const string field = "Field";
        public const string condition = "Condition";
        public const string value = "Value";
        public const string left = "Left";
        public const string right = "Right";
        public const string link = "Link";
    }
}
