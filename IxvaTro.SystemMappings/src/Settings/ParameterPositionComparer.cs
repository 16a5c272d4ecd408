/*
 * Orders parameter settings by ascending Position, using the Position value's own CompareTo.
 */
using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Settings
{
    class ParameterPositionComparer<T>: IComparer<T>
        where T: IParameterSettings
    {
        public int Compare(T x, T y)
        {
            return x.Position.CompareTo(y.Position);
        }
    }
}
