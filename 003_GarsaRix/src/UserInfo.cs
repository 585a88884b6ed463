/*
 * Holds one user's name, account and schedule permission flags, creator, creation date and last
 * schedule as plain settable values. Strings start empty and flags start false.
 */
namespace GarsaRix
{
    /// <summary>
    /// The logged-in user: name, permissions and the last schedule selected.
    /// </summary>
    public class UserInfo : AccessPrivilege, IUserInfo
    {
        public string UserName { get; set; } = string.Empty;
        public bool AddUser { get; set; }
        public bool EditUser { get; set; }
        public bool DeleteUser { get; set; }
        public bool ChangeUser { get; set; }
        public bool AddSched { get; set; }
        public bool EditSched { get; set; }
        public bool DeleteSched { get; set; }
        public string Creater { get; set; } = string.Empty;
        public string DateCreated { get; set; } = string.Empty;
        public string ScheduleName { get; set; } = string.Empty;
    }
}
