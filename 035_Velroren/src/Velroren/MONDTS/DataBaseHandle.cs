using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace Velroren.MONDTS
{
    /// <summary>
    /// Runs the import's SQL on the open project's database (whose connection string the import
    /// is handed) through the project's data provider, which keeps the connection open.
    /// </summary>
    public class DataBaseHandle
    {
        string m_strCmm;

        public DataBaseHandle()
        {
        }

        /// <summary>
        /// Wraps the statement in a named transaction in one batch, which needs a SQL Server–style
        /// provider (on a SQLite project the statements run one by one, see RunBatch). On error
        /// it shows a message box and returns an empty table, and nothing is rethrown.
        /// </summary>
        public DataTable ExecuteSql2DataTable(string connStr, string SqlStatement)
        {
            DataTable dtTb = new DataTable();
            try
            {
                DataProvider provider = Provider();
                if (provider.DataProviderType == DataProviderType.SQLite)
                {
                    return RunBatch(provider, SqlStatement);
                }

                //开始执行事务
                provider.Sql = "DECLARE @TranName VARCHAR(20)" + Environment.NewLine;
                provider.Sql += "SELECT @TranName='MyTranSection'" + Environment.NewLine;
                provider.Sql += "BEGIN TRANSACTION @TranName" + Environment.NewLine;
                provider.Sql += SqlStatement + Environment.NewLine;
                provider.Sql += "COMMIT TRANSACTION @TranName";

                return provider.ExecuteDataTable() ?? dtTb;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString() + Environment.NewLine + "SQL Statement:\t" + SqlStatement);
                return dtTb;
            }
        }

        /// <summary>
        /// 建立数据库联接
        /// </summary>
        public void BeginTransaction(string strCnn)
        {
            try
            {
                //开始执行事务
                Provider().BeginTransaction();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        public void ExecuteSQL()
        {
            try
            {
                DataProvider provider = Provider();
                if (provider.DataProviderType == DataProviderType.SQLite)
                {
                    RunBatch(provider, m_strCmm);
                    return;
                }
                provider.Sql = m_strCmm;
                provider.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable ExecuteSqlReader()
        {
            DataTable pTable = new DataTable();
            try
            {
                Provider().Sql = m_strCmm;
                return Provider().ExecuteDataTable() ?? pTable;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The returned reader keeps the connection busy, so it must be closed before another
        /// command is run.
        /// </summary>
        public DbDataReader ExecuteSqlReader1()
        {
            try
            {
                Provider().Sql = m_strCmm;

                return (DbDataReader)Provider().ExecuteDataReader();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 事物确认
        /// </summary>
        public void Commit()
        {
            try
            {
                Provider().CommitTransaction();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 事物撤销
        /// </summary>
        public void Rollback()
        {
            try
            {
                if (Provider().IsInTransaction)
                {
                    Provider().RollbackTransaction();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 关闭数据库联接: the project's connection stays open; a transaction still open ends as
        /// closing its connection ended it.
        /// </summary>
        public void Close()
        {
            try
            {
                Rollback();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 释放资源: the connection and its command are the project's.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string strCmm
        {
            get { return m_strCmm; }
            set { m_strCmm = value; }
        }

        /// <summary>
        /// A T-SQL batch on SQLite, which runs one statement at a time and has no local
        /// variables: each statement (a line opening with a keyword) runs in turn, ISNULL as
        /// IFNULL; DECLARE is dropped and "select @v=expr" gives @v the value of "select expr",
        /// handed to later statements as a parameter. The last statement's rows are returned.
        /// </summary>
        private static DataTable RunBatch(DataProvider provider, string batch)
        {
            DataTable result = new DataTable();
            Dictionary<string, object> variables = new Dictionary<string, object>();
            foreach (string statement in Regex.Split(batch, @"\r?\n(?=\s*(?:select|insert|update|delete|declare)\b)", RegexOptions.IgnoreCase))
            {
                string sql = statement.Trim().Replace("ISNULL(", "IFNULL(");
                if (sql.Length == 0 || sql.StartsWith("DECLARE", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                Match assignment = Regex.Match(sql, @"^select\s*(@\w+)\s*=", RegexOptions.IgnoreCase);
                provider.Sql = assignment.Success ? "select " + sql.Substring(assignment.Length) : sql;
                foreach (KeyValuePair<string, object> variable in variables)
                {
                    if (provider.Sql.Contains(variable.Key))
                    {
                        provider.AddParameter(variable.Key, variable.Value);
                    }
                }
                result = provider.ExecuteDataTable() ?? new DataTable();
                if (assignment.Success)
                {
                    variables[assignment.Groups[1].Value] = result.Rows[0][0];
                }
            }
            return result;
        }

        private static DataProvider Provider()
        {
            DataProvider provider = DataAccess.Instance.DataProvider;
            if (provider == null)
            {
                throw new InvalidOperationException("No project is open.");
            }
            return provider;
        }
    }
}
