/*
 * Exception in the Norribex namespace whose three constructors pass the message and inner
 * exception straight to the base.
 */
using System;

namespace Norribex
{
    /// <summary>
    /// Catching NorribexException also catches this.
    /// </summary>
    public class NotAllowedException : NorribexException
    {
        public NotAllowedException() { }
        public NotAllowedException(string message)
            : base(message) { }

        public NotAllowedException(string message, Exception inner_exception)
            : base(message, inner_exception) { }
    }
}
