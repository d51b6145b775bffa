/*
 * Runs one slave's stored procedure by connection string; clears data by days.
 */
using System.Data.SqlClient;
using PosAggregator.Data;

namespace PosAggregator.BL
{
    public interface IStoredProcRunner
    {
        IReplicateResult Run(string slave, string connectionString);

        void ClearData(int days);
    }
}
