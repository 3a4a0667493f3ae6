/*
 * Plain holder for one card holder's id, card number and password, names, national id, mobile,
 * sex, birth date and invitation code, all in private auto-properties.
 */
namespace SoftPosNoRel.Classes
{
    class CcardPerson
    {
        long? personId { get; set; }
        string ccardNumber{ get; set; }
        string firstName { get; set; }
        string lastName { get; set; }
        string nationalId { get; set; }
        string mobileNumber { get; set; }
        string ccardPassword { get; set; }
        int? sex { get; set; }
        string birthDate { get; set; }
        string refPersonInvitationCode { get; set; }
    }
}
