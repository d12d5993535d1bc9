using System;

namespace Sellerix.Common
{
    /// <summary>
    /// Dates stored as an int: Unix seconds (UTC).
    /// </summary>
    public static class CustomDate
    {
        public static int Now
        {
            get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }
    }
}
