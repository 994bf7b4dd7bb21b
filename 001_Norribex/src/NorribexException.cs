/*
 * Root exception type that NotAllowedException derives from, declared outside any namespace.
 */
using System;

public class NorribexException : Exception
{
    public NorribexException() { }
    public NorribexException(string message)
        : base(message) { }

    public NorribexException(string message, Exception inner_exception)
        : base(message, inner_exception) { }
}
