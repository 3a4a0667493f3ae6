/*
 * Holds one service reply whose result is a list of CcardPerson; done starts as true, so an
 * instance whose done is never set reads as success.
 */
using System.Collections.Generic;

namespace SoftPosNoRel.Classes
{
    class serviceResultCCardPerson
    {
        public enum ERROR_CODE
        {
            DB_GENERAL,
            DB_TRANSACTION,
            UNKNOWN,
            IS_NULL,
            USER_EXPIRED,
            DUPLICATE,
            BAD_PASSWORD,
            DEACTIVE
        };
        public ERROR_CODE errorCode;
        public bool done = true;
        public long? resultCountAll;
        public string errorDesc;
        public string errorTrace;
        public List<CcardPerson> result;
    }
}
