/*
 * Names the two output versions; ThreeFive is 0, so an unset value means ThreeFive.
 */
using System;

namespace Common.Types
{
    [Serializable()]
    public enum VsOutputVersion
    {
        ThreeFive,
        TwoZero
    }
}
