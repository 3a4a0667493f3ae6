/*
 * Reads and writes the program's XML files. The whole-text helpers keep the offline queue as one
 * <R> root element, and a second pair saves and loads a DataSet with an embedded schema. The text
 * helpers resolve names against the application folder, while the DataSet methods use the given
 * path as is.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace SoftPosNoRel.Classes
{
    class ReadWriteXml
    {
        private string path = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Creates or overwrites the file and writes the DataSet with its schema as UTF-16. Returns
        /// "0■", or "-1■" plus the error message.
        /// </summary>
        internal string Writetofile(string xmlFilename, ref DataSet offlineds)
        {
            try
            {
                using (FileStream fs = new FileStream(xmlFilename, FileMode.Create))
                {
                    using (XmlTextWriter writer = new XmlTextWriter(fs, Encoding.Unicode))
                    {
                        offlineds.WriteXml(writer, XmlWriteMode.WriteSchema);
                    }
                }
                return "0■";
            }
            catch (Exception ex)
            {
                return "-1■" + ex.Message;
            }
        }


        internal void WriteXmlFile(string nameFile, string xml)
        {
            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + nameFile, xml);
        }

        /// <summary>
        /// Returns the file's text ready for appending a child. Lines are joined without line
        /// breaks, and an empty or whitespace-only file becomes "&lt;R&gt;". Otherwise every
        /// "&lt;/R&gt;" is dropped and a self-closing "&lt;R /&gt;" is reopened, so the caller must
        /// add "&lt;/R&gt;" after its element.
        /// </summary>
        internal string ReadXmlFileForWrite(string nameFile)
        {
            using (Stream source = File.Open(path + nameFile, FileMode.OpenOrCreate))
            {
                using (StreamReader reader = new StreamReader(source))
                {
                    string str = null;
                    string result = "";

                    do
                    {
                        str = reader.ReadLine();
                        result += str;
                    } while (str != null);

                    if (string.IsNullOrWhiteSpace(result))
                    {
                        result = "<R>";
                    }
                    else
                    {
                        result = result.Replace("</R>","").Replace("<R />", "<R>");
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Joins all lines with no separator; a missing file is created empty and "" is returned.
        /// </summary>
        internal string ReadXmlFile(string nameFile)
        {
            using (Stream source = File.Open(path + nameFile, FileMode.OpenOrCreate))
            {
                using (StreamReader reader = new StreamReader(source))
                {
                    string str = null;
                    string result = "";

                    do
                    {
                        str = reader.ReadLine();
                        result += str;
                    } while (str != null);

                    return result;
                }
            }
        }

        internal string LoadFromfile(string xmlFilename, ref DataSet offlineds)
        {
            try
            {
                using (FileStream fs = new FileStream(xmlFilename, FileMode.Open))
                {
                    using (XmlTextReader reader = new XmlTextReader(fs))
                    {
                        // DTD processing is refused, so a file that carries a DOCTYPE fails to
                        // load and the method returns "-1■".
                        reader.DtdProcessing = DtdProcessing.Prohibit;
                        offlineds = new DataSet("offlineds");
                        offlineds.ReadXml(reader, XmlReadMode.ReadSchema);
                    }
                }
                return "0■";
            }
            catch (Exception ex)
            {
                return "-1■" + ex.Message;
            }
        }
    }
}
