/*
 * Internal get/set contract for a user name, yes/no rights to add, edit, delete or change users
 * and schedules, and Creater, DateCreated and ScheduleName strings.
 */
namespace GarsaRix
{
    internal interface IUserInfo
    {
        string UserName { get; set; }
        bool AddUser { get; set; }
        bool EditUser { get; set; }
        bool DeleteUser { get; set; }
        bool ChangeUser { get; set; }
        bool AddSched { get; set; }
        bool EditSched { get; set; }
        bool DeleteSched { get; set; }
        string Creater { get; set; }
        string DateCreated { get; set; }
        string ScheduleName { get; set; }
    }
}
