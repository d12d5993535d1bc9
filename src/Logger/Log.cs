using System;

namespace Sellerix.Logger
{
    public static class Log
    {
        /// <summary>
        /// Writes an error line to standard error.
        /// </summary>
        public static void e(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
