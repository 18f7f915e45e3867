using System;

namespace SYRALIO
{
    /// <summary>
    /// Thrown by a collection when an index is out of its range.
    /// </summary>
    public class InvalidIndexException : ApplicationException
    {
        public InvalidIndexException(string message, string className) : base(message + " (" + className + ")")
        {
        }
    }

    /// <summary>
    /// Thrown when a collection cannot be written into a DataTable.
    /// </summary>
    public class ConvertDataTableException : ApplicationException
    {
        public ConvertDataTableException(string message, string className) : base(message + " (" + className + ")")
        {
        }
    }
}
