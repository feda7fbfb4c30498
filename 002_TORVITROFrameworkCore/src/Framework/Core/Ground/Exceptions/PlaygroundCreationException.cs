using System;

namespace Framework.Core.Ground.Exceptions
{
    /// <summary>
    /// Exception that is thrown when a playground creation fails.
    /// </summary>
    public class PlaygroundCreationException : Exception
    {
        /// <summary>
        /// Only message constructor exists, so callers cannot attach an inner exception.
        /// </summary>
        public PlaygroundCreationException(string message) : base(message)
        {
        }
    }
}
