/*
 * Exception thrown when the MVC setup finds invalid state or view registration.
 */
using System;

namespace TORVITRO.Framework.MVC.Exceptions
{
    public class MVCInitializationException : Exception
    {
        public MVCInitializationException(string message) : base(message)
        {
        }
    }
}
