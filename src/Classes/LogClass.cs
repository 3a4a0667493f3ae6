/*
 * Appends one line to the named file under the application base directory, laid out as a newline,
 * then DateLog * aboutText : MyDescription * MethodName.
 */
namespace SoftPosNoRel.Classes
{
    using System;
    using System.IO;

    static class LogClass
    {
        internal static void WriteLog(string nameFile, string aboutText, string MyDescription, string MethodName, string DateLog)
        {
            File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + nameFile, Environment.NewLine + DateLog + " * " + aboutText + " : " + MyDescription + " * " + MethodName);
        }
    }
}
