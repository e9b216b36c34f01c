/*
 * Exception type that carries just a message and no extra fields.
 */
using System;

namespace MVP
{
    public class WWWImageLoadFailedException : Exception
    {
        public WWWImageLoadFailedException(string message)
            : base(message)
        {
        }
    }
}
