/*
 * One history entry whose fio, date, reason and file come through out parameters with bool
 * results.
 */
using System;

namespace Visualizer
{
    public interface IHistoryExternal
    {
        bool GetFio(out string fio);
        bool GetDate(out DateTime date);
        bool GetReason(out string reason);
        bool GetFile(out string fileName);
    }
}
