using System;

namespace ThorClient
{
    /// <summary>
    /// Raised by Thor for bad input and for any failure of the Thor web service
    /// </summary>
    public class ThorException : Exception
    {
        public ThorException(string message)
            : base(message)
        {
        }
    }
}
