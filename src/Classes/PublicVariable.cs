/*
 * Holds process-wide settings in static fields, which the static constructor loads from Config.xml
 * in the application folder on first use of the class. The offline and token file names are fixed
 * by field initializers, which run before that constructor. The setters change fields in memory
 * and write some of them back to Config.xml. WriteLog appends lines to a text file next to the
 * program.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SoftPosNoRel.Classes
{
    class PublicVariable
    {
        internal static int TimeoutMilliseconds;
        internal static int OrganizationId;
        internal static int GiftPercent;
        internal static int TimerOfflineMin;
        internal static int CCardShow;
        internal static int RefInvitedCodeShow;
        internal static int AutoInvoiceNo;

        internal static string offlinefile = "offlineXml.xml";
        internal static string TokenfileName = "TokInvXml.xml";
        internal static string TokenInvoice = "1";
        internal static string ServiceBase;
        internal static string PosSerial;
        internal static string Branchid;
        internal static string PosSession;
        internal static string macAdd;
        internal static string ticket;
        internal static string OrganizationName;

        /// <summary>
        /// Every setting must exist and each numeric one must parse as Int32. A missing element
        /// makes FirstOrDefault return null and .Value throw, and a bad number throws
        /// FormatException; either one ends the process after the message.
        /// </summary>
        static PublicVariable()
        {
            try
            {
                macAdd = new General().getMacAddress();
                // Opens Config.xml with OpenOrCreate, so a missing file is created empty; the Load
                // that follows then fails and takes the exit path.
                new ReadWriteXml().ReadXmlFile("Config.xml");
                XDocument doc = XDocument.Load(AppDomain.CurrentDomain.BaseDirectory + "Config.xml");
                ServiceBase = doc.Descendants("ServiceBase").FirstOrDefault().Value;
                TimeoutMilliseconds = Convert.ToInt32(doc.Descendants("TimeoutMilliseconds").FirstOrDefault().Value);
                PosSession = doc.Descendants("possession").FirstOrDefault().Value;
                GiftPercent = Convert.ToInt32(doc.Descendants("GiftPercent").FirstOrDefault().Value);
                TimerOfflineMin = Convert.ToInt32(doc.Descendants("TimerOfflineMin").FirstOrDefault().Value);
                CCardShow = Convert.ToInt32(doc.Descendants("CCardShow").FirstOrDefault().Value);
                AutoInvoiceNo = Convert.ToInt32(doc.Descendants("AutoInvoiceNo").FirstOrDefault().Value);
                RefInvitedCodeShow = Convert.ToInt32(doc.Descendants("RefInvitedCodeShow").FirstOrDefault().Value);

            }
            catch (Exception)
            {
                new General().ShowMsgFunc("توجه", "بدلیل تغییر در تنظیمات برنامه سافت پوز ، امکان استفاده از نرم افزار وجود ندارد! لطفا با پشتیبانی تماس بگیرید");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Only possession is saved to Config.xml; organization id, branch, serial and name are
        /// kept in memory only for this process.
        /// </summary>
        internal static void SaveXmlChangePublicVariable(int organizationid, int branchid, string posserial, string possession, string organizationName)
        {
            OrganizationId = organizationid;
            PosSerial = posserial;
            Branchid = branchid.ToString();
            OrganizationName = organizationName;
            XDocument doc = XDocument.Load(AppDomain.CurrentDomain.BaseDirectory + "Config.xml");

            PosSession = doc.Descendants("possession").FirstOrDefault().Value = possession;
            doc.Save(AppDomain.CurrentDomain.BaseDirectory + "Config.xml");
        }

        internal static void UpdateSettingXmlPublicVariable(int cCardShow, int refInvitedCodeShow, int autoInvoiceNo)
        {
            XDocument doc = XDocument.Load(AppDomain.CurrentDomain.BaseDirectory + "Config.xml");

            // Each assignment updates the static field and yields the new value, which is then
            // written as text to the matching element.
            doc.Descendants("CCardShow").FirstOrDefault().Value = (CCardShow = cCardShow).ToString();
            doc.Descendants("AutoInvoiceNo").FirstOrDefault().Value = (AutoInvoiceNo = autoInvoiceNo).ToString();
            doc.Descendants("RefInvitedCodeShow").FirstOrDefault().Value = (RefInvitedCodeShow = refInvitedCodeShow).ToString();

            doc.Save(AppDomain.CurrentDomain.BaseDirectory + "Config.xml");
        }

        /// <summary>
        /// Each entry starts with a newline, giving lines like "date * key : description * method";
        /// AppendAllText creates the file if it is absent.
        /// </summary>
        internal static void WriteLog(string nameFile, string uniqueKey, string MyDescription, string MethodName, string DateLog)
        {
            File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + nameFile, Environment.NewLine + DateLog + " * " + uniqueKey + " : " + MyDescription + " * " + MethodName);
        }
    }
}
