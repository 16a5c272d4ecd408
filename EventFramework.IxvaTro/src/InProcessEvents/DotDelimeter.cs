/*
 * Supplies a period as the subject delimiter by setting the inherited Delimeter value when
 * constructed.
 */
using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
    internal class DotDelimeter : SubjectDelimeter, IDotDelimeter
    {
        private const string DELIMETER = @".";

        public DotDelimeter()
        {
            Delimeter = DELIMETER;
        }
    }
}
