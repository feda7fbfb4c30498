/*
 * Exception thrown when a state that was never registered is loaded.
 */
using System;

namespace TORVITRO.Framework.MVC.Exceptions
{
    public class MVCLoadException : Exception
    {
        public MVCLoadException(string message) : base(message)
        {
        }
    }
}
