/*
 * Forwards log messages, warnings, errors and exceptions to the Unity console, but only in builds
 * that define DEBUG.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Norribex
{
    public static class Develop
    {
        /// <summary>
        /// Because of Conditional, the compiler drops each call to these methods where the caller's
        /// build lacks DEBUG, and that includes evaluating the arguments.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(object message)
        {
            Debug.Log(message);
        }

        [Conditional("DEBUG")]
        public static void LogWarning(object message)
        {
            Debug.LogWarning(message);
        }

        [Conditional("DEBUG")]
        public static void LogError(object message)
        {
            Debug.LogError(message);
        }

        [Conditional("DEBUG")]
        public static void LogException(Exception exception)
        {
            Debug.LogException(exception);
        }
    }
}
