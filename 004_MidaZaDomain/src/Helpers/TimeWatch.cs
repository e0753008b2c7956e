/*
 * Times a synchronous or asynchronous delegate with a Stopwatch and returns the start time, an end
 * time, the elapsed milliseconds and, for the generic forms, the result. breakOnExecption chooses
 * whether a thrown exception is rethrown or captured into Failure; when captured, Result stays
 * default. End is computed as Start plus the whole elapsed milliseconds rather than read from the
 * clock again.
 */
#region using

using System;
using System.Diagnostics;
using System.Threading.Tasks;

#endregion

namespace MidaZa.Domain.Helpers
{
    public static class TimeWatch
    {
        #region Method

        public static (DateTimeOffset Start, DateTimeOffset End, long TimeInMs, Exception Failure) Watch(
            Action action,
            bool breakOnExecption = true)
        {
            Exception failure = null;
            // DateTime.Now becomes a DateTimeOffset with the local offset when the tuple is built;
            // only the last overload reads DateTimeOffset.Now directly.
            var started = DateTime.Now;
            var sw = Stopwatch.StartNew();

            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                // The exception is recorded before deciding; with breakOnExecption true the bare
                // throw keeps the original stack trace and no tuple is returned.
                failure = ex;

                if (breakOnExecption)
                    throw;
            }
            finally
            {
                // Stop runs on every path, so a failed call is timed too.
                sw.Stop();
            }

            // ElapsedMilliseconds is truncated, so a 12.7 ms call reports 12 and End is Start plus
            // 12 ms.
            return (started, started.AddMilliseconds(sw.ElapsedMilliseconds), sw.ElapsedMilliseconds, failure);
        }

        public static (DateTimeOffset Start, DateTimeOffset End, long TimeInMs, TCallResult Result, Exception Failure) Watch<TCallResult>(
             Func<TCallResult> func,
            bool breakOnExecption = true)
        {
            Exception failure = null;
            TCallResult funcCallResult = default;
            var started = DateTime.Now;
            var sw = Stopwatch.StartNew();

            // On a captured failure funcCallResult keeps its default, e.g. null for reference
            // types or 0 for int.
            try { funcCallResult = func.Invoke(); }
            catch (Exception ex)
            {
                failure = ex;

                if (breakOnExecption)
                    throw;
            }
            finally { sw.Stop(); }

            return (started, started.AddMilliseconds(sw.ElapsedMilliseconds), sw.ElapsedMilliseconds, funcCallResult, failure);
        }

        public static async Task<(DateTimeOffset Start, DateTimeOffset End, long TimeInMs, Exception Failure)>
            WatchAsync(
                Func<Task> action,
                bool breakOnExecption = true)
        {
            Exception failure = null;
            var started = DateTime.Now;
            var sw = Stopwatch.StartNew();

            // Awaiting inside the try means faults of the returned task are caught and timed, not
            // only exceptions thrown before it is returned.
            try { await action.Invoke(); }
            catch (Exception ex)
            {
                failure = ex;

                if (breakOnExecption)
                    throw;
            }
            finally { sw.Stop(); }

            return (started, started.AddMilliseconds(sw.ElapsedMilliseconds), sw.ElapsedMilliseconds, failure);
        }

        public static async Task<(DateTimeOffset Start, DateTimeOffset End, long TimeInMs, TCallResult Result, Exception Failure)>
            WatchAsync<TCallResult>(
                Func<Task<TCallResult>> func,
                bool breakOnExecption = true)
        {
            Exception failure = null;
            TCallResult funcCallResult = default;
            // Reads DateTimeOffset.Now directly; the other overloads convert DateTime.Now.
            var started = DateTimeOffset.Now;
            var sw = Stopwatch.StartNew();

            try { funcCallResult = await func.Invoke(); }
            catch (Exception ex)
            {
                failure = ex;

                if (breakOnExecption)
                    throw;
            }
            finally { sw.Stop(); }

            return (started, started.AddMilliseconds(sw.ElapsedMilliseconds), sw.ElapsedMilliseconds, funcCallResult, failure);
        }

        #endregion
    }
}
