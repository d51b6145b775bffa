/*
 * Read-only outcome of one replication run: server, source, user and start time, plus a finish
 * time, counts and error code, each optional.
 */
using System;

namespace PosAggregator.Data
{
    public interface IReplicateResult
    {
        string Server { get; }
        string Source { get; }
        string User { get; }
        DateTime StartTime { get; }
        DateTime? FinishTime { get; }
        DateTime? LastTime { get; }
        int? EventCount { get; }
        int? MasterCount { get; }
        int? StatusLogCount { get; }
        int? DetailCount { get; }
        string Message { get; }
        int? Error { get; }
    }
}
