// Stand-in for Microsoft's fciv.exe (File Checksum Integrity Verifier), which runs on Windows only.
// It takes the arguments Checksum.GetFileChecksum passes (-add FILE -wp -sha1 -xml REPORT) and
// writes the file's SHA1, base64, into an XML report of the same shape: /FCIV/FILE_ENTRY/SHA1.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Linq;

class Fciv
{
    static int Main(string[] args)
    {
        string file = null, report = null;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "-add") file = args[i + 1];
            if (args[i] == "-xml") report = args[i + 1];
        }
        if (file == null || report == null || !File.Exists(file))
        {
            Console.Error.WriteLine("usage: fciv -add FILE -wp -sha1 -xml REPORT");
            return 1;
        }
        byte[] hash;
        using (var sha1 = SHA1.Create())
        using (var stream = File.OpenRead(file))
            hash = sha1.ComputeHash(stream);
        new XDocument(new XElement("FCIV", new XElement("FILE_ENTRY",
            new XElement("name", Path.GetFileName(file)),
            new XElement("SHA1", Convert.ToBase64String(hash))))).Save(report);
        return 0;
    }
}
