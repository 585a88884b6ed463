/*
 * Contract for get and set access to UserId, UserPass and an integer AccessLevel.
 */
using System;

namespace GarsaRix
{
    internal interface IAccessPrivilege
    {
        String UserId { get; set; }
        String UserPass { get; set; }
        Int32  AccessLevel{ get; set; }
    }
}
