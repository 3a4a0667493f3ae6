/*
 * Plain property bag for a user record: user, organization, person, role, user-role and file ids,
 * names, password, language, ticket, active flag and expireMinute, all internal.
 */
namespace SoftPosNoRel.Classes
{
    class UserInfo
    {
        internal long userId { get; set; }
        internal long organizationId { get; set; }
        internal long personId { get; set; }
        internal string orgName { get; set; }
        internal bool active { get; set; }
        internal string userPassword { get; set; }
        internal string username { get; set; }
        internal long roleId { get; set; }
        internal string roleName { get; set; }
        internal string ticket { get; set; }
        internal string lang { get; set; }
        internal long expireMinute { get; set; }
        internal long userRoleId { get; set; }
        internal long fileId { get; set; }
    }
}
