/*
 * Looks up, checks and saves card customers through General's REST calls. Each lookup serializes a
 * small anonymous object holding a fresh token from General and the organization id or POS serial
 * from PublicVariable, posts it, and deserializes a ServiceResult whose result carries XML. That
 * XML is loaded into a DataSet and then either flattened into a ■-separated string or returned
 * with the status in an out string. The save methods only build JSON through General and return
 * General's reply, with no catch of their own. Failures read "-1■" plus the resolved error code
 * and the service's descriptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Data;

namespace SoftPosNoRel.Classes
{
    class Customers
    {
        internal Customers()
        {

        }
        /// <summary>
        /// Returns a fixed Persian message when the service counts at least one person with this
        /// mobile number, and null otherwise, so a reply with done false also reads as no match.
        /// There is no try/catch, so network and parse errors reach the caller.
        /// </summary>
        internal string HaveCCardOnMobile(string mobileNumber)
        {
            string data = new JavaScriptSerializer().Serialize(new
            {
                mobileNumber = mobileNumber,
                organizationId = Convert.ToString(PublicVariable.OrganizationId),
                ticket = new General().GetToken()
            });
            string ret = new General().CallRest("/person/findPersonByMobileNoHaveCcard", data);
            ServiceResult serviceResult = new JavaScriptSerializer().Deserialize<ServiceResult>(ret);
            if (serviceResult.done)
            {
                // A missing count is taken as 0.
                long recordCount = (serviceResult.resultCountAll == null) ? 0 : (long)serviceResult.resultCountAll;
                if (recordCount > 0)
                    return " شماره موبایل تکراری است! ";
            }
            return null;
        }

        /// <summary>
        /// Fetches the person holding this card within the organization and flattens the first row
        /// of the first returned table into nine ■-separated fields: 0, personId, firstName,
        /// lastName, mobileNumber, ccardPassword, RefPersonInvitationCode, sex, birthDate. Split on
        /// ■, index 1 is personId and index 5 is the password.
        /// </summary>
        internal string LoadCustomerData(string CCard)
        {
            try
            {
                string data = new JavaScriptSerializer().Serialize(new
                {
                    ccardNumber = CCard,
                    organizationId = Convert.ToString(PublicVariable.OrganizationId),
                    ticket = new General().GetToken()
                });

                string ret = new General().CallRest("/person/findPersonByCcardNoOnOrganization", data);
                ServiceResult serviceResult = new JavaScriptSerializer().Deserialize<ServiceResult>(ret);

                if (serviceResult.done && serviceResult.result != null)
                {
                    StringReader read = new StringReader(serviceResult.result.ToString());
                    DataSet dataSet = new DataSet();
                    // ReadXml infers the tables from the result XML; a reply with no table or no
                    // row makes Tables[0] or Rows[0] throw, and the catch turns that into -1 and
                    // the exception message.
                    dataSet.ReadXml(read);

                    #region resolveTlb
                    string refCode = "";
                    string cardPass = "";
                    string fName = "";
                    string lName = "";
                    string mobile = "";
                    string sex = "";
                    string birthDate = "";
                    string personId = "";

                    #region fill
                    // Each column is read only if the XML had it, so a missing element leaves its
                    // field empty while every position in the output stays in place.
                    if (dataSet.Tables[0].Columns.Contains("personId"))
                        personId = dataSet.Tables[0].Rows[0]["personId"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("firstName"))
                        fName = dataSet.Tables[0].Rows[0]["firstName"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("lastName"))
                        lName = dataSet.Tables[0].Rows[0]["lastName"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("mobileNumber"))
                        mobile = dataSet.Tables[0].Rows[0]["mobileNumber"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("ccardPassword"))
                        cardPass = dataSet.Tables[0].Rows[0]["ccardPassword"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("RefPersonInvitationCode"))
                        refCode = dataSet.Tables[0].Rows[0]["RefPersonInvitationCode"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("sex"))
                        sex = dataSet.Tables[0].Rows[0]["sex"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("birthDate"))
                        birthDate = dataSet.Tables[0].Rows[0]["birthDate"].ToString();
                    #endregion
                    return "0■" + personId + "■" + fName + "■" + lName + "■" + mobile + "■" + cardPass +
                       "■" + refCode + "■" + sex + "■" + birthDate;
                    #endregion
                }
                else
                    return "-1■" + new General().ResolveErrorCode(serviceResult.errorCode.ToString()) +
                 (serviceResult.errorDesc == null ? "" : serviceResult.errorDesc) + " " +
                 (serviceResult.errorTrace == null ? "" : serviceResult.errorTrace);

            }
            catch (Exception err)
            {
                return "-1■" + err.Message;
            }

        }
        /// <summary>
        /// Requests the credit balance for a person and card at this POS serial. On success it
        /// returns the DataSet read from the result XML with ret "0■"; every other path returns
        /// null, with the reason in ret.
        /// </summary>
        internal DataSet LoadCustomerCredit(string ccard, string personId, out string ret)
        {
            try
            {
                string data = new JavaScriptSerializer().Serialize(new
                {
                    personId = personId,
                    ccardNumber = ccard,
                    posSerial = Convert.ToString(PublicVariable.PosSerial),
                    ticket = new General().GetToken()
                });
                string retRest = new General().CallRest("/rewardBalance/getCreditBalance", data);
                ServiceResult serviceResult = new JavaScriptSerializer().Deserialize<ServiceResult>(retRest);
                if (serviceResult.done && serviceResult.result != null)
                {
                    StringReader read = new StringReader(serviceResult.result.ToString());
                    DataSet ds = new DataSet();
                    ds.ReadXml(read);
                    ret = "0■";
                    return ds;
                }
                else if (!serviceResult.done && serviceResult.errorDesc != null &&
                    serviceResult.errorDesc == "no reward balance is found" &&
                    serviceResult.errorCode == ServiceResult.ERROR_CODE.IS_NULL)
                    ret = "-2■اعتباری پیدا نشد■" + "توجه";

                else
                    ret = "-1■" + new General().ResolveErrorCode(serviceResult.errorCode.ToString()) +
                   (serviceResult.errorDesc == null ? "" : serviceResult.errorDesc) + " " +
                   (serviceResult.errorTrace == null ? "" : serviceResult.errorTrace) + "■" + "توجه";

            }
            catch (Exception err)
            {
                // Exceptions give -1, the message and the same caption as the service error.
                ret = "-1■" + err.Message + "■" + "خطا";
            }
            return null;

        }
        /// <summary>
        /// Same flow as LoadCustomerCredit for a gift card number, but without the -2 case: every
        /// failure gives -1 and two fields with no caption.
        /// </summary>
        internal DataSet LoadGiftCreditBalance(string ccard, out string ret)
        {
            try
            {
                string data = new JavaScriptSerializer().Serialize(new
                {
                    giftCardNumber = ccard,
                    posSerial = Convert.ToString(PublicVariable.PosSerial),
                    ticket = new General().GetToken()
                });
                string retRest = new General().CallRest("/giftCard/getGiftCreditBalance", data);
                ServiceResult serviceResult = new JavaScriptSerializer().Deserialize<ServiceResult>(retRest);
                if (serviceResult.done && serviceResult.result != null)
                {
                    StringReader read = new StringReader(serviceResult.result.ToString());
                    DataSet ds = new DataSet();
                    ds.ReadXml(read);
                    ret = "0■";
                    return ds;
                }
                else
                    ret = "-1■" + new General().ResolveErrorCode(serviceResult.errorCode.ToString()) +
                        (serviceResult.errorDesc == null ? "" : serviceResult.errorDesc) + " " +
                        (serviceResult.errorTrace == null ? "" : serviceResult.errorTrace);

            }
            catch (Exception err)
            {
                ret = "-1■" + err.Message;
            }
            return null;

        }
        /// <summary>
        /// Uses the same endpoint as HaveCCardOnMobile but returns the person, in the same
        /// nine-field layout as LoadCustomerData except that index 4 holds ccardNumber instead of
        /// the mobile number.
        /// </summary>
        internal string LoadCustomerDataWithMobileNo(string mobile)
        {
            try
            {
                string data = new JavaScriptSerializer().Serialize(new
                {
                    mobileNumber = mobile,
                    organizationId = Convert.ToString(PublicVariable.OrganizationId),
                    ticket = new General().GetToken()
                });

                string ret = new General().CallRest("/person/findPersonByMobileNoHaveCcard", data);
                ServiceResult serviceResult = new JavaScriptSerializer().Deserialize<ServiceResult>(ret);

                if (serviceResult.done && serviceResult.result != null)
                {
                    StringReader read = new StringReader(serviceResult.result.ToString());
                    DataSet dataSet = new DataSet();
                    dataSet.ReadXml(read);

                    #region resolveTlb
                    string refCode = "";
                    string cardPass = "";
                    string fName = "";
                    string lName = "";
                    string mobile2 = "";
                    string sex = "";
                    string birthDate = "";
                    string personId = "";
                    string ccard = "";

                    #region fill
                    if (dataSet.Tables[0].Columns.Contains("personId"))
                        personId = dataSet.Tables[0].Rows[0]["personId"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("firstName"))
                        fName = dataSet.Tables[0].Rows[0]["firstName"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("lastName"))
                        lName = dataSet.Tables[0].Rows[0]["lastName"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("ccardNumber"))
                        ccard = dataSet.Tables[0].Rows[0]["ccardNumber"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("ccardPassword"))
                        cardPass = dataSet.Tables[0].Rows[0]["ccardPassword"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("RefPersonInvitationCode"))
                        refCode = dataSet.Tables[0].Rows[0]["RefPersonInvitationCode"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("sex"))
                        sex = dataSet.Tables[0].Rows[0]["sex"].ToString();
                    if (dataSet.Tables[0].Columns.Contains("birthDate"))
                        birthDate = dataSet.Tables[0].Rows[0]["birthDate"].ToString();
                    #endregion
                    return "0■" + personId + "■" + fName + "■" + lName + "■" + ccard + "■" + cardPass +
                       "■" + refCode + "■" + sex + "■" + birthDate;
                    #endregion
                }
                else
                    return "-1■" + new General().ResolveErrorCode(serviceResult.errorCode.ToString()) +
                 (serviceResult.errorDesc == null ? "" : serviceResult.errorDesc) + " " +
                 (serviceResult.errorTrace == null ? "" : serviceResult.errorTrace);

            }
            catch (Exception err)
            {
                return "-1■" + err.Message;
            }

        }

        /// <summary>
        /// Builds customer JSON with the flag set to true and returns the reply of General's method
        /// of the same name; no exceptions are caught here.
        /// </summary>
        internal string AssignCcardWithPersonPropertyWithoutUser(string ccard, string mobile, string firstName, string lastName,
            string birthDate, string sex, string refInvitationCode)
        {
            #region addCustomer
            string data = new General().customerJson(ccard, mobile, firstName, lastName, birthDate, sex, refInvitationCode, true);
            return new General().AssignCcardWithPersonPropertyWithoutUser(data);
            #endregion
        }

        /// <summary>
        /// Identifies the person by personId and ccardPassword rather than by a card number;
        /// General's reply is returned unchanged.
        /// </summary>
        internal string manyToManySave(string personId, string ccardPassword, string mobile, string firstName, string lastName,
           string birthDate, string sex)
        {
            string data = new General().manyToManySaveJson(personId, ccardPassword, mobile, firstName, lastName,
                birthDate, sex, true);
            return new General().manyToManySave(data);
        }

        /// <summary>
        /// Sends both personId and the card number with the updated attributes; General builds the
        /// JSON and posts it.
        /// </summary>
        internal string UpdatePersonPublicAttr(
            string personId, string ccard, string mobile,
            string firstName, string lastName, string birthDate, string sex, string refInvitationCode)
        {
            #region UpdatePersonPublicAttr
            string data = new General().customerUpdateJson(personId, ccard, mobile, firstName, lastName, birthDate, sex,
                refInvitationCode, true);
            return new General().UpdatePersonPublicAttr(data);
            #endregion
        }
        /// <summary>
        /// Builds the same JSON as AssignCcardWithPersonPropertyWithoutUser; only the General
        /// method that posts it differs.
        /// </summary>
        internal string AssignCcardWithPersonPropertyWithUserCcardPass(string ccard, string mobile, string firstName, string lastName,
          string birthDate, string sex, string refInvitationCode)
        {
            #region addCustomer
            string data = new General().customerJson(ccard, mobile, firstName, lastName, birthDate, sex,
                refInvitationCode, true);
            return new General().AssignCcardWithPersonPropertyWithUserCcardPass(data);
            #endregion
        }

    }
}
