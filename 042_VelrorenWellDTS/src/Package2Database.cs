using System;
using System.Data;
using System.Data.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace Velroren.WellDTS
{
	/// <summary>
	/// Runs the import's SQL on the open project's database, the one whose connection string the
	/// wizard was given: queries into tables, the command in strCmm, and a transaction around a
	/// whole import. A command may hold several statements, one per line, as the import writes a
	/// batch of rows.
	/// </summary>
	public class Package2Database
	{
		private DataProvider m_provider;
		private bool m_inTransaction;

		/// <summary>
		/// The command ExecuteSQL, ExecuteSQLScale and ExecuteSqlReader1 run.
		/// </summary>
		public string strCmm = string.Empty;

		public Package2Database()
		{
		}

		public DataTable ExecuteSql2DataTable(string strConn, string strSql)
		{
			DataProvider provider = Provider();
			provider.Sql = Dialect(provider, strSql);
			return provider.ExecuteDataTable() ?? new DataTable();
		}

		public void BeginTransaction(string strConn)
		{
			Provider().BeginTransaction();
			m_inTransaction = true;
		}

		public void ExecuteSQL()
		{
			DataProvider provider = Provider();
			foreach (string statement in strCmm.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (statement.Trim().Length == 0)
				{
					continue;
				}
				provider.Sql = Dialect(provider, statement);
				provider.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The first value of the command's result as a number; 0 when there is none.
		/// </summary>
		public int ExecuteSQLScale()
		{
			DataProvider provider = Provider();
			provider.Sql = Dialect(provider, strCmm);
			object value = provider.ExecuteScalar();
			return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
		}

		public DbDataReader ExecuteSqlReader1()
		{
			DataProvider provider = Provider();
			provider.Sql = Dialect(provider, strCmm);
			return (DbDataReader)provider.ExecuteDataReader();
		}

		public void Commit()
		{
			if (m_inTransaction)
			{
				Provider().CommitTransaction();
				m_inTransaction = false;
			}
		}

		public void Rollback()
		{
			if (m_inTransaction)
			{
				Provider().RollbackTransaction();
				m_inTransaction = false;
			}
		}

		/// <summary>
		/// The project's connection stays open for the rest of the program; only the transaction
		/// ends here.
		/// </summary>
		public void Close()
		{
			Rollback();
		}

		/// <summary>
		/// The import's queries are written for SQL Server; on a SQLite project its ISNULL (a
		/// keyword there) is SQLite's IFNULL.
		/// </summary>
		private static string Dialect(DataProvider provider, string sql)
		{
			return provider.DataProviderType == DataProviderType.SQLite ? sql.Replace("ISNULL(", "IFNULL(") : sql;
		}

		private DataProvider Provider()
		{
			if (m_provider == null)
			{
				m_provider = DataAccess.Instance.DataProvider;
				if (m_provider == null)
				{
					throw new InvalidOperationException("No project is open.");
				}
			}
			return m_provider;
		}
	}
}
