/*
 * An exception type with no members of its own: each constructor passes its message, inner
 * exception or serialization data straight to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace MTAutoImportConfiguration.Exceptions
{
    [Serializable()]
    public class ConfigFileErrorException : Exception
    {
        public ConfigFileErrorException() : base() { }
        public ConfigFileErrorException(string message) : base(message) { }
        public ConfigFileErrorException(string message, Exception inner) : base(message, inner) { }

        protected ConfigFileErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
