using System;

namespace GarsaRix
{
    /// <summary>
    /// Login id, password and access level; the levels are the values of UserLevel.
    /// </summary>
    public class AccessPrivilege : IAccessPrivilege
    {
        public enum UserLevel
        {
            Operator = 1,
            HighAccessLevel = 2,
            Admin = 3
        }

        public String UserId { get; set; } = String.Empty;
        public String UserPass { get; set; } = String.Empty;
        public Int32 AccessLevel { get; set; }
    }
}
