using System.Data;
using MySqlConnector;

namespace RallaDex.DBAccess
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DBTypeEnum
    {
        MySQL = 1
    }

    /// <summary>
    /// 数据库访问
    /// Each command gets its own connection, opened only while it runs.
    /// </summary>
    public class DBConnect
    {
        private string _connStr;

        public DBConnect(DBTypeEnum dbType, string connStr)
        {
            _connStr = connStr;
        }

        /// <summary>
        /// 创建命令
        /// </summary>
        public IDbCommand CreateCmd(string sql)
        {
            return new MySqlCommand(sql, new MySqlConnection(_connStr));
        }

        /// <summary>
        /// 增加命令参数
        /// </summary>
        public void AddCmdParamWithValue(IDbCommand cmd, string paramName, object value)
        {
            ((MySqlCommand)cmd).Parameters.AddWithValue(paramName, value);
        }

        /// <summary>
        /// 查询数据表
        /// </summary>
        public DataTable GetDataTable(IDbCommand cmd)
        {
            using (cmd.Connection)
            {
                DataTable dt = new DataTable();
                new MySqlDataAdapter((MySqlCommand)cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public int ExecuteNonQuery(IDbCommand cmd)
        {
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
