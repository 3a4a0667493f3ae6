/*
 * Carries the outcome of a service call: an error code with description and trace, a result
 * object, an optional total count, and done, which starts as true.
 */
namespace SoftPosNoRel.Classes
{
    public class ServiceResult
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

        }

        public ERROR_CODE errorCode;
        public long? resultCountAll;
        public string errorDesc;
        public string errorTrace;
        public object result;
        public bool done = true;
   

    }
}
