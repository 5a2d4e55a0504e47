/*
 * Argument checks that throw a descriptive ArgumentException, ArgumentNullException or
 * ArgumentOutOfRangeException when a condition fails and return silently otherwise. Public members
 * across the program call them first, so bad input is rejected before any state changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Weldevia
{
    public static class Contract
    {
        public static void Check(bool condition)
        {
            // With no message, the exception text ends right after "Contract check failed: ".
            Check(condition, string.Empty);
        }

        public static void Check(bool condition, string failureMessage)
        {
            if (!condition)
            {
                // InvariantCulture keeps the message text the same whatever the current culture
                // is.
                string message = string.Format(CultureInfo.InvariantCulture, 
                    "Contract check failed: {0}", failureMessage);

                throw new ArgumentException(message);
            }
        }

        /// <summary>
        /// The class constraint limits this to reference types, so passing a value type does not
        /// compile.
        /// </summary>
        public static void CheckNotNull<T>(T argument) where T : class
        {
            if (argument == null)
            {
                // The text goes in as the message, not the parameter name, through the (message,
                // innerException) overload.
                throw new ArgumentNullException("Contract check failed: argument must not be null", innerException: null);
            }
        }

        /// <summary>
        /// An empty array passes.
        /// </summary>
        public static void CheckNoNullElements<T>(T[] array) where T : class
        {
            CheckNotNull(array);

            for (int i = 0; i < array.Length; ++i)
            {
                if (array[i] == null)
                {
                    throw new ArgumentException("Contract check failed: array must not contain null elements");
                }
            }
        }

        /// <summary>
        /// Enumerates the whole collection; an empty one passes.
        /// </summary>
        public static void CheckNoNullElements(IEnumerable collection)
        {
            CheckNotNull(collection);

            foreach (object item in collection)
            {
                if (item == null)
                {
                    throw new ArgumentException("Contract check failed: collection must not contain null elements");
                }
            }
        }

        /// <summary>
        /// Null throws ArgumentNullException through CheckNotNull, and "" throws ArgumentException.
        /// </summary>
        public static void CheckNotNullNorEmpty(string argument)
        {
            CheckNotNull(argument);
            
            if (argument.Length == 0)
            {
                throw new ArgumentException("Contract check failed: string argument must not be an empty string");
            }
        }

        /// <summary>
        /// Both bounds are inclusive: CheckRange(100, 0, 100) passes and 101 throws.
        /// </summary>
        public static void CheckRange(int value, int min, int max)
        {
            if (value < min || value > max)
            {
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Contract check failed: Value {0} is out of range [{1}, {2}]", value, min, max);
                throw new ArgumentOutOfRangeException(message, innerException: null);
            }
        }

        /// <summary>
        /// Picked for long arguments such as stream positions, so a value above int.MaxValue is
        /// reported rather than truncated.
        /// </summary>
        public static void CheckRange(long value, long min, long max)
        {
            if (value < min || value > max)
            {
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Contract check failed: Value {0} is out of range [{1}, {2}]", value, min, max);
                throw new ArgumentOutOfRangeException(message, innerException: null);
            }
        }

        /// <summary>
        /// Valid indexes run from 0 to Count - 1, so an empty collection rejects every index.
        /// </summary>
        public static void CheckIndexValid<T>(int index, ICollection<T> collection)
        {
            CheckNotNull(collection);

            if (index < 0 || index >= collection.Count)
            {
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Contract check failed: index value {0} is not valid for collection with {1} element(s)", index, collection.Count);
                throw new ArgumentOutOfRangeException(message, innerException: null);
            }
        }
    }
}
