/*
 * Exception with no message or data; its type alone signals the case.
 */
using System;

namespace MVP
{
    public class UnacceptableCommandException : Exception
    {
        public UnacceptableCommandException()
        {
        }
    }
}
