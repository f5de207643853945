/*
 * Exception type that carries only a message for the base Exception.
 */
using System;

namespace ClassLibrary1
{
    class acException : Exception
    {
        public acException(string msg) : base(msg)
        { }
    }
}
