/*
 * Runs a delegate and converts any exception it throws: the two Capture methods rethrow it wrapped
 * in a caller-chosen TException built by reflection, while Watch passes it to a callback and never
 * lets it escape.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace MidaZa.Domain.Helpers
{
    public static class ExceptionHelper
    {
        public static TResult CaptureAnyFailureAs<TException, TResult>(Func<TResult> watchFunc, string exMessage = "Unexpected failure") where TException : Exception
        {
            try
            {
                return watchFunc.Invoke();
            }
            catch (Exception exception)
            {
                // TException needs a public constructor taking (string, Exception); without one,
                // Activator.CreateInstance throws MissingMethodException instead.
                throw (Exception)Activator.CreateInstance(typeof(TException), exMessage, exception);
            }
        }

        public static async Task<TResult> CaptureAsyncAnyFailureAs<TException, TResult>(Func<Task<TResult>> watchFunc, string exMessage = "Unexpected failure") where TException : Exception
        {
            try
            {


                // Awaiting inside the try lets exceptions from the returned task be wrapped too,
                // not only those thrown before it returns.
                return await watchFunc.Invoke();
            }
            catch (Exception exception)
            {
                throw (Exception)Activator.CreateInstance(typeof(TException), exMessage, exception);
            }
        }

        public static void Watch(Action watchOn, Action<string, Exception> onFailure)
        {
            try
            {
                watchOn.Invoke();
            }
            catch (Exception exception)
            {
                try
                {
                    onFailure?.Invoke("Unexpected failure", exception);
                }
                catch (Exception)
                {
                    // If onFailure itself throws, its exception is dropped and only the original
                    // one is traced.
                    Trace.TraceError(exception.ToString());
                }
            }
        }
    }
}
