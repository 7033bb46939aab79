using System;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
namespace GALMETRA.DataManagement.Core
{
  /// <summary>
  /// Describes a condition that consists of a TableName, FieldName, Operation and Value.
  /// Those parts are combined with the logic link (either AND or OR).
  /// </summary>
  public class WhereCondition
  {
    /// <summary>
    /// The last field in a condition is concat to the next one with the logic link information.
    /// For the last condition there is no logic link.
    /// The default value is "OR"
    /// </summary>
    public string LogicLink { get; set; } = "OR";

    /// <summary>
    /// LogicLink still starts as "OR" here, while every other property stays null.
    /// </summary>
    public WhereCondition()
    {
    }

    /// <summary>
    /// Create a where condition
    /// </summary>
    /// <param name="field">The field for the condition</param>
    /// <param name="operation">The operator used</param>
    /// <param name="value">The value to search for</param>
    /// <param name="logicLink">The logic link to the next condition (either AND or OR)</param>
    public WhereCondition(Field field, string operation, string value, string logicLink) {
      // The field must have a non-null Table, otherwise this line throws.
      TableName = field.Table.Name;
      FieldName = field.Name;
      Operation = operation;
      Value = value;
      // The last condition in a chain keeps its link, but the link is not used because nothing
      // follows it.
      LogicLink = logicLink;
    }
    public WhereCondition(string tableName, string fieldName, string operation, string value, string logicLink)
    {
      TableName = tableName;
      FieldName = fieldName;
      Operation = operation;
      Value = value;
      LogicLink = logicLink;
    }

    /// <summary>
    /// Brackets are only set through this overload. Otherwise they stay null and no grouping takes
    /// place.
    /// </summary>
    public WhereCondition(string tableName, string fieldName, string operation, string value, string logicLink, string leftBracket, string rightBracket)
    {
      TableName = tableName;
      FieldName = fieldName;
      Operation = operation;
      Value = value;
      LogicLink = logicLink;
      LeftBracket = leftBracket;
      RightBracket = rightBracket;
    }

    /// <summary>
    /// The name of the table that contains the Field
    /// </summary>
    public string TableName { get; set; }

    /// <summary>
    /// The filed name
    /// </summary>
    public string FieldName { get; set; }

    /// <summary>
    /// The operation that is used to search for the data. Examples: &lt;,&gt;,=,&gt;=,&lt;=,LIKE ...
    /// </summary>
    public string Operation { get; set; }

    /// <summary>
    /// The Value to search for. This is always a String, however it can have numeric values as well
    /// </summary>
    public string Value { get; set; }

    /// <summary>
    /// "(" when this condition triggers a logical bracketing
    /// </summary>
    public string LeftBracket { get; set; }

    /// <summary>
    /// ")" when the logical bracket ends with this condition
    /// </summary>
    public string RightBracket { get; set; }
  }
}
