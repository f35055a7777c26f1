/*
 * Defines bit-flag options for creating SQLite tables and opening connections, meant to be
 * combined with bitwise OR.
 */
using System;

namespace SQLiteCompat
{
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1,
        ImplicitIndex = 2,
        /// <summary>
        /// AllImplicit is 3 (1 | 2), so it turns on both implicit options.
        /// </summary>
        AllImplicit = ImplicitPK | ImplicitIndex,
        AutoIncPK = 4
    }

    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 0x1,
        ReadWrite = 0x2,
        Create = 0x4,
        NoMutex = 0x8000,
        FullMutex = 0x10000,
        SharedCache = 0x20000,
        PrivateCache = 0x40000,
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        /// <summary>
        /// 0x00300000 is the two protection values above OR'ed together, so masking one of those
        /// bits with &amp; also matches this value.
        /// </summary>
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000
    }
}
