/*
 * Stateless path delimiter that returns "."; PathExpression's FullPath trims a trailing separator
 * by comparing it against this string's first character.
 */
using System;

using Common.Interfaces;

namespace IxvaTro.SystemMappings
{
    [Serializable()]
    public class DotPathDelimeter : IPathDelimeter
    {

        private const string delimeter = ".";

        public DotPathDelimeter() { }
        #region IPathDelimeter Members

        public string Delimeter
        {
            get { return DotPathDelimeter.delimeter; }
        }

        #endregion
    }
}
