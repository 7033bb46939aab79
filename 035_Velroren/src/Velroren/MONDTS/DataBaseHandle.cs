using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Velroren.MONDTS
{
    public class DataBaseHandle
    {
        OleDbConnection m_oleCnn;
        OleDbTransaction m_oleTrans;
        OleDbCommand m_oleCmm;
        string m_strCmm;

        public DataBaseHandle()
        {
        }

        /// <summary>
        /// Wraps the statement in a named transaction in one batch, which needs a SQL Server–style
        /// provider. On error it shows a message box and returns an empty table, and nothing is
        /// rethrown.
        /// </summary>
        public DataTable ExecuteSql2DataTable(string connStr, string SqlStatement)
        {
            DataTable dtTb = new DataTable();
            try
            {

                OleDbConnection oleCnn = new OleDbConnection(connStr);

                //开始执行事务
                OleDbCommand oleCmm = new OleDbCommand();
                oleCmm.Connection = oleCnn;
                oleCmm.CommandText = "DECLARE @TranName VARCHAR(20)" + Environment.NewLine;
                oleCmm.CommandText += "SELECT @TranName='MyTranSection'" + Environment.NewLine;
                oleCmm.CommandText += "BEGIN TRANSACTION @TranName" + Environment.NewLine;
                oleCmm.CommandText += SqlStatement + Environment.NewLine;
                oleCmm.CommandText += "COMMIT TRANSACTION @TranName";

                OleDbDataAdapter oleDA = new OleDbDataAdapter();
                oleDA.SelectCommand = oleCmm;
                DataSet dataSet = new DataSet();
                // Fill opens and closes the connection itself, so no explicit Open is needed.
                oleDA.Fill(dataSet);
                if (dataSet.Tables.Count > 0)
                {
                    dtTb = dataSet.Tables[0];
                }
                return dtTb;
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
                m_oleCnn = new OleDbConnection(strCnn);
                m_oleCnn.Open();

                //开始执行事务
                m_oleTrans = m_oleCnn.BeginTransaction();

                m_oleCmm = m_oleCnn.CreateCommand();
                m_oleCmm.Transaction = m_oleTrans;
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
                m_oleCmm.CommandText = m_strCmm;
                m_oleCmm.ExecuteNonQuery();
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
                m_oleCmm.CommandText = m_strCmm;

                OleDbDataAdapter oleDA = new OleDbDataAdapter();
                oleDA.SelectCommand = m_oleCmm;
                DataSet pDataSet = new DataSet();

                oleDA.Fill(pDataSet);
                if (pDataSet.Tables.Count > 0)
                {
                    pTable = pDataSet.Tables[0];
                }
                return pTable;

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
        public OleDbDataReader ExecuteSqlReader1()
        {
            try
            {
                m_oleCmm.CommandText = m_strCmm;

                return m_oleCmm.ExecuteReader();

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
                m_oleTrans.Commit();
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
                if (m_oleTrans != null)
                {
                    m_oleTrans.Rollback();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 关闭数据库联接
        /// </summary>
        public void Close()
        {
            try
            {
                if (m_oleCnn != null)
                {
                    m_oleCnn.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            try
            {
                m_oleCmm.Dispose();
                m_oleCnn.Dispose();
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
    }
}
