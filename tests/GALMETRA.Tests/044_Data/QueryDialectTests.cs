/*
 * Checks that one query object is rendered into different SQL text by the SQL Server, SQLite and
 * Access providers. Each test compares whitespace-normalized output with an exact string. All
 * queries are built from fields of the shared Station/Sample template, so tables and columns come
 * out bracketed and qualified.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Internal;
using Xunit;

namespace GALMETRA.Tests.Data
{
    public class QueryDialectTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own template and can
        /// change it without affecting the others.
        /// </summary>
        private readonly Template m_template = SQLiteProjectDatabaseTests.StationTemplate();
        private Table Station => m_template.GetTableByName("Station");
        private Field Name => Station.GetFieldByName("Name");
        private Field Depth => Station.GetFieldByName("Depth");

        public QueryDialectTests()
        {
            Logger.SetLogger(new NonLogger());
        }

        /// <summary>
        /// Collapses every run of whitespace into one space and trims the ends. For example "SELECT
        /// TOP 2\n    [Station].[Name]" becomes "SELECT TOP 2 [Station].[Name]", so the expected
        /// strings can be written on one line.
        /// </summary>
        private static string Sql(DataProvider provider, Query query) => Regex.Replace(provider.ParseQuery(query), @"\s+", " ").Trim();

        /// <summary>
        /// These providers are only asked to render SQL through ParseQuery; no test here calls
        /// Connect on them.
        /// </summary>
        private static DataProvider SqlServer() => new MSSQLServerDataProvider("Data Source=server;Initial Catalog=project", TemplateType.Generic);
        private static DataProvider SQLite() => new SQLiteDataProvider("project.db", TemplateType.Generic);
        private static DataProvider Access() => new MSAccessDataProvider("project.accdb", TemplateType.Generic);

        [Fact]
        public void SelectTopIsTopOnSqlServerAndAccessAndLimitOnSQLite()
        {
            // Select(2, ...) caps the result at two rows. SQL Server and Access expect TOP 2 right
            // after SELECT, while SQLite expects LIMIT 2 at the very end, after ORDER BY.
            var query = Query.Select(2, Name).OrderByAscending(Depth);

            Assert.Equal("SELECT TOP 2 [Station].[Name] FROM [Station] ORDER BY [Station].[Depth] ASC", Sql(SqlServer(), query));
            Assert.Equal("SELECT TOP 2 [Station].[Name] FROM [Station] ORDER BY [Station].[Depth] ASC", Sql(Access(), query));
            Assert.Equal("SELECT [Station].[Name] FROM [Station] ORDER BY [Station].[Depth] ASC LIMIT 2", Sql(SQLite(), query));
        }

        [Fact]
        public void SQLiteUpdateSetsUnqualifiedColumns()
        {
            // SQLite expects the SET column without its table prefix, while SQL Server keeps
            // [Station].[Depth]. The WHERE column stays qualified in both, and 3.5 is written with
            // a period.
            var query = Query.Update(Depth, 3.5).Where(Condition.Equal(Name, "W1"));

            Assert.Equal("UPDATE [Station] SET [Station].[Depth]=3.5 WHERE [Station].[Name] = 'W1'", Sql(SqlServer(), query));
            Assert.Equal("UPDATE [Station] SET [Depth]=3.5 WHERE [Station].[Name] = 'W1'", Sql(SQLite(), query));
        }

        [Fact]
        public void DatesAreHashDelimitedOnAccessOnly()
        {
            var date = new DateTime(2020, 1, 2);
            Field sampled = m_template.GetTableByName("Sample").GetFieldByName("Sampled");
            var query = Query.Select(sampled).Where(Condition.Equal(sampled, date));
            // The expected text is formatted with the current culture, so the test holds on any
            // machine. EndsWith pins only the WHERE clause: Access wraps the date in # and SQL
            // Server in single quotes.
            string text = date.ToString(CultureInfo.CurrentCulture);

            Assert.EndsWith("WHERE [Sample].[Sampled] = #" + text + "#", Sql(Access(), query));
            Assert.EndsWith("WHERE [Sample].[Sampled] = '" + text + "'", Sql(SqlServer(), query));
        }

        [Fact]
        public void QuotesInTextAreDoubledInEveryDialect()
        {
            // The apostrophe in O'Brien must come out doubled, giving identical DELETE text on all
            // three providers.
            var query = Query.DeleteFrom(Station).Where(Condition.Equal(Name, "O'Brien"));

            foreach (DataProvider provider in new[] { SqlServer(), SQLite(), Access() })
                Assert.Equal("DELETE FROM [Station] WHERE [Station].[Name] = 'O''Brien'", Sql(provider, query));
        }
    }
}
