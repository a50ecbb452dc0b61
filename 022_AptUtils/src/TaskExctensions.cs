/*
 * Starts delegates as tasks through Task.Factory.StartNew. The first two overloads name
 * TaskScheduler.Default, so the work goes to the thread pool even when called from inside a task
 * on another scheduler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Apt.Utils {
    /// <summary>
    /// Support for .NET 4.0
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes", Justification = "tak ma być")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "To methoda w rodzaju proxy")]
    [Obsolete("Ta klasa była użyteczna w bibliotekach napisanych w .NET 4.0, ale w nowszych frameworkach można używać System.Threading.Task.Run.")]
    public class TaskExctensions {
        public static Task<TResult> Run<TResult>(Func<TResult> function) {
            return Task.Factory.StartNew(function, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public static Task Run(Action action) {
            return Task.Factory.StartNew(
                action, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// This overload uses StartNew's defaults, which include TaskScheduler.Current, so unlike
        /// the others it can run on the caller's scheduler.
        /// </summary>
        public static Task Run(Action<object> action, object state) {
            return Task.Factory.StartNew(action, state);
        }
    }
}
