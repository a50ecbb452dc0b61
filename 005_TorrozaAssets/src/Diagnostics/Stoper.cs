using System;
using System.Diagnostics;

namespace Torroza.Assets.Diagnostics
{
    /// <summary>
    /// Stoper umożliwiający mierzenie czasu.
    /// </summary>
    public class Stoper : IDisposable
    {
        private readonly Stopwatch _stopwatch;

        /// <summary>
        /// Nazwa stopowanej operacji.
        /// </summary>
        public string OperationName { get; private set; }
        
        /// <summary>
        /// Konstruktor ustawiający nazwę operacji do mierzenia.
        /// </summary>
        /// <param name="operationName"></param>
        public Stoper(string operationName)
        {
            #region Parameter checking

            // Empty names are rejected too, both with ArgumentNullException.
            if (string.IsNullOrEmpty(operationName)) throw new ArgumentNullException("operationName");

            #endregion

            OperationName = operationName;

            _stopwatch = new Stopwatch();
            // Timing starts here, so create the object right before the measured work, typically
            // in a using block whose end calls Dispose.
            _stopwatch.Start();
        }

        /// <summary>
        /// Używane do zatrzymania pomiaru i wyświetlenia w konsoli czasu operacji.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose writes the same elapsed time again.
            _stopwatch.Stop();

            Console.WriteLine("{0} - Time taken: {1}", OperationName, _stopwatch.Elapsed);
        }
    }
}
