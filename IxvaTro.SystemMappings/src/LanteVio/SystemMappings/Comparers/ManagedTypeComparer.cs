using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;

namespace LanteVio.SystemMappings.Comparers
{
    /// <summary>
    /// Compares managed types by their class name
    /// </summary>
    public class ManagedTypeComparer : IComparer<IManagedType>
    {
        /// <summary>
        /// Compares the ManagedType instances by class name
        /// </summary>
        /// <param name="x">First instance to compare</param>
        /// <param name="y">Second instance to compare</param>
        /// <returns>-1 = x is less than y, 0 = the instances are the same, 1 = x is greater than y</returns>
        public int Compare(IManagedType x, IManagedType y)
        {
            // A null sorts before any instance. Two nulls are equal.
            if (x == null && y == null)
                return 0;
            else if (x == null && y != null)
                return -1;
            else if (x != null && y == null)
                return 1;
            else
                return x.ClassInformation.Name.CompareTo(y.ClassInformation.Name);
        }
    }
}
