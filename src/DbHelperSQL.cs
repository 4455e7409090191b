/*
 * Runs SQL text and stored procedures on SQL Server through SqlClient, each call opening its own
 * connection from connectionString, which must be set first. ExecuteSql and RunProcedure close
 * their connection before returning; ExecuteReader leaves it open inside the reader, so the caller
 * must close the reader.
 */
namespace K3QGPTool
{
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// The tool's access to the host's account database. Errors are left to the callers.
    /// </summary>
    public static class DbHelperSQL
    {
        /// <summary>
        /// Read anew by each call, so a change reaches later calls but not a reader already open.
        /// </summary>
        public static string connectionString;

        public static int ExecuteSql(string SQLString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(SQLString, connection))
            {
                connection.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The reader owns its connection, which closes when the reader closes.
        /// </summary>
        public static SqlDataReader ExecuteReader(string strSQL)
        {
            SqlConnection connection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand(strSQL, connection);
            try
            {
                connection.Open();
                // CloseConnection ties the connection to the reader; without it, closing the
                // reader would leave the connection open.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // Reached only when Open or ExecuteReader throws, before any reader owns the
                // connection.
                connection.Close();
                throw;
            }
        }

        public static void RunProcedure(string storedProcName, IDataParameter[] parameters, out int rowsAffected)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(storedProcName, connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                foreach (IDataParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                connection.Open();
                rowsAffected = command.ExecuteNonQuery();
            }
        }

        public static void RunProcedure(string storedProcName, out int rowsAffected)
        {
            RunProcedure(storedProcName, new IDataParameter[0], out rowsAffected);
        }
    }
}
