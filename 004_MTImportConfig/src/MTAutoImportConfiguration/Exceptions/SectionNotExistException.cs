using System;
using System.Runtime.Serialization;

namespace MTAutoImportConfiguration.Exceptions
{
    /// <summary>
    /// Thrown when the configuration file has no section of the asked name (or of another type).
    /// </summary>
    [Serializable()]
    public class SectionNotExistException : Exception
    {
        public SectionNotExistException() : base() { }
        public SectionNotExistException(string message) : base(message) { }
        public SectionNotExistException(string message, Exception inner) : base(message, inner) { }

        protected SectionNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
