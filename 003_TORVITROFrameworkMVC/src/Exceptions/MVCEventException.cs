/*
 * Exception type for errors raised by the MVC event system.
 */
using System;

namespace TORVITRO.Framework.MVC.Exceptions
{
    public class MVCEventException : Exception
    {
        public MVCEventException(string message) : base(message) {
        }
    }
}
