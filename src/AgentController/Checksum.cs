/*
 * Computes a file's SHA-1 as lowercase hex by running fciv.exe from the given folder. The tool
 * writes fciv.xml into that folder; the Base64 SHA1 value is read from it and converted, and the
 * XML file is deleted afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace AgentController
{
    class Checksum
    {
        public static string GetFileChecksum(string fcivPath, string filePath)
        {
            string result;

            string fcivXmlPath = Path.Combine(fcivPath, "fciv.xml");

            // The output file is read only after the tool has exited.
            using (Process fcivProc = Process.Start(Path.Combine(fcivPath, "fciv.exe"), "-add \"" + filePath + "\" -wp -sha1 -xml \"" + fcivXmlPath + "\""))
                fcivProc.WaitForExit();


            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            using (FileStream fs = new FileStream(fcivXmlPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                xmlDoc.Load(fs);
                result = xmlDoc.SelectSingleNode("/FCIV/FILE_ENTRY/SHA1").InnerText;

                //convert base64 string from fciv.exe to hex string;
                byte[] bytes = Convert.FromBase64String(result);
                // Each byte becomes two lowercase hex digits, so a 20-byte SHA-1 gives 40
                // characters.
                var sb = new System.Text.StringBuilder(bytes.Length * 2);
                foreach (byte b in bytes)
                    sb.AppendFormat("{0:x2}", b);
                result = sb.ToString();
            }
            File.Delete(fcivXmlPath);

            return result;
        }
    }
}
