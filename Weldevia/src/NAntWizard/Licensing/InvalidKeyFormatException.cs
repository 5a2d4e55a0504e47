/*
 * Raised when a license key string fits neither accepted key pattern; it has only the standard
 * exception constructors.
 */
using System;

namespace Weldevia.NAntWizard.Licensing
{
    [Serializable]
    public class InvalidKeyFormatException : Exception
    {

        public InvalidKeyFormatException() { }
        public InvalidKeyFormatException(string message) : base(message) { }
        public InvalidKeyFormatException(string message, Exception inner) : base(message, inner) { }
    }
}
