using System;

namespace Common
{
    /// <summary>
    /// One compiler, parser or connection error, carried by "Error" events under the argument name
    /// "ErrorMessage" and listed by the error list.
    /// </summary>
    [Serializable()]
    public class ErrorMessage
    {
        #region Constructors
        public ErrorMessage(string errorNumber, string message, int line, int column, string fileName)
        {
            ErrorNumber = errorNumber;
            Message = message;
            Line = line;
            Column = column;
            FileName = fileName;
        }
        #endregion

        #region Properties
        public string ErrorNumber { get; private set; }

        public string Message { get; private set; }

        public int Line { get; private set; }

        public int Column { get; private set; }

        public string FileName { get; private set; }

        /// <summary>
        /// A warning is listed but does not fail a build.
        /// </summary>
        public bool IsWarning { get; set; }
        #endregion
    }
}
