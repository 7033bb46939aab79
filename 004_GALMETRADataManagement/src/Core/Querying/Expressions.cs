/*
 * Models the operands a query designer can place in select lists and conditions, and converts each
 * into an IQueryField for the query library. Every subclass implements ToQueryField(queriedTables)
 * and adds the tables it uses to the shared set, so the query builder knows what to join. The base
 * overload then wraps the result in an aggregate function when one is requested. There are four
 * kinds: constants, free-text literals, table fields and union subquery placeholders; the
 * placeholders yield no field and carry alias mappings instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Querying
{
    public abstract class Expression
    {
        public DataType DataType { get; set; }
        public abstract override string ToString();
        public abstract IQueryField ToQueryField(HashSet<Table> queriedTables);

        /// <summary>
        /// Converts first, so table tracking happens whatever the function is, then wraps the
        /// result in at most one aggregate. FunctionType values not listed here return the plain
        /// field.
        /// </summary>
        public IQueryField ToQueryField(HashSet<Table> queriedTables, FunctionType function)
        {
            IQueryField field = ToQueryField(queriedTables);

            if (function == FunctionType.Avg)
            {
                field = Function.Avg(field);
            }
            else if (function == FunctionType.Count)
            {
                field = Function.Count(field);
            }
            else if (function == FunctionType.Max)
            {
                field = Function.Max(field);
            }
            else if (function == FunctionType.Min)
            {
                field = Function.Min(field);
            }
            else if (function == FunctionType.Sum)
            {
                field = Function.Sum(field);
            }

            return field;
        }
    }

    public class ConstantExpression : Expression
    {
        /// <summary>
        /// Date and time types are parsed with DateTime.Parse, which uses the current culture and
        /// throws FormatException on unreadable text. The result is stored as an invariant-culture
        /// string in MM/dd/yyyy HH:mm:ss form, so Data is a string in both branches.
        /// </summary>
        public ConstantExpression(string data, DataType dataType = DataType.Unknown)
        {
            DataType = dataType;
            if (dataType.IsDateAndOrTime())
            {
                Data = DateTime.Parse(data).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                Data = data;
            }
        }

        public object Data { get; private set; }

        public override string ToString()
        {
            // A null Data is displayed as NULL.
            if (Data == null)
            {
                return "NULL";
            }
            return Data.ToString();
        }

        public override IQueryField ToQueryField(HashSet<Table> queriedTables)
        {
            // The constant carries the declared DataType, which is Unknown when none was given.
            return new Constant(Data, DataType);
        }
    }

    public class LiteralExpression : Expression
    {
        public string Data { get; set; }
        /// <summary>
        /// Used only to resolve table names found in the literal text.
        /// </summary>
        private ITemplate Template { get; set; }
        public override string ToString()
        {
            if (Data == null)
            {
                return string.Empty;
            }

            return Data;
        }

        public override IQueryField ToQueryField(HashSet<Table> queriedTables)
        {
            // A token shaped Table.Column registers Table in queriedTables, so tables named in raw
            // literal text still get joined. For example, "Station.Name" adds the table named
            // Station, while a three-part token such as "a.b.c" or an unknown table name is
            // ignored.
            string[] tokens = ExpressionParser.Tokenize(Data).ToArray();
            foreach (var token in tokens)
            {
                if (token.Contains('.'))
                {
                    string[] parts = token.Split('.');
                    if (parts.Length == 2)
                    {
                        var t = Template.GetTableOrViewByName(parts[0]);
                        if (t != null)
                        {
                            queriedTables.Add(t);
                        }
                    }
                }
            }

            // The text itself is passed through unchanged.
            return new Literal(Data);
        }

        public LiteralExpression(ITemplate template)
        {
            Template = template;
        }
    }

    public class FieldExpression : Expression
    {
        public Field SourceField { get; set; }

        /// <summary>
        /// DataType is copied from the field, so field must not be null.
        /// </summary>
        public FieldExpression(Field field)
        {
            SourceField = field;
            this.DataType = field.DataType;
        }

        public override string ToString()
        {
            // Renders as bracketed table and column names, for example [Station].[Name].
            return "[" + SourceField.Table.Name + "].[" + SourceField.Name + "]";
        }

        public override IQueryField ToQueryField(HashSet<Table> queriedTables)
        {
            // Returns the schema Field object itself, so selecting the same field twice yields the
            // same instance.
            queriedTables.Add(SourceField.Table);
            return SourceField;
        }
    }

    public class SubQueryExpression : Expression
    {
        /// <summary>
        /// Maps a subquery reference to a second map, from the subquery's field alias to the alias
        /// used in the union result.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_fields = new Dictionary<string, Dictionary<string, string>>();

        public void AddSelectField(string subQueryReference, string subQueryFieldAlias, string unionAlias)
        {
            if (!m_fields.ContainsKey(subQueryReference))
            {
                m_fields.Add(subQueryReference, new Dictionary<string, string>());
            }

            // Adding the same field alias twice for one reference throws ArgumentException from
            // Dictionary.Add.
            m_fields[subQueryReference].Add(subQueryFieldAlias, unionAlias);
        }

        public string GetAlias(string subQueryReference, string subQueryFieldAlias)
        {
            // Returns null when either the reference or the field alias is unknown.
            if (!m_fields.ContainsKey(subQueryReference))
            {
                return null;
            }

            if (!m_fields[subQueryReference].ContainsKey(subQueryFieldAlias))
            {
                return null;
            }

            return m_fields[subQueryReference][subQueryFieldAlias];
        }

        public override string ToString()
        {
            return "SubQuery";
        }

        public override IQueryField ToQueryField(HashSet<Table> queriedTables)
        {
            // Contributes no field and no table. QueryDesign.ToQuery handles these expressions
            // separately, through their aliases.
            return null;
        }
    }
}
