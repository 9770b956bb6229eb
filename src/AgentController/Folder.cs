/*
 * Copies files and whole folder trees into a destination directory, and zips a directory's
 * contents into an archive. Copy uses IsFile to tell files from folders and GetAllFileAndFolder to
 * walk each folder level.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace AgentController
{
    public class Folder
    {

        /// <summary>
        /// A file goes into destination under its own name and overwrites any existing copy. A
        /// folder becomes destination\name and its children are copied into it recursively, e.g.
        /// Copy(@"C:\a", @"D:\b") produces D:\b\a with a's contents.
        /// </summary>
        public static void Copy(string source, string destination)
        {
            if (IsFile(source))
            {
                string target = Path.Combine(destination, Path.GetFileName(source));
                File.Copy(source, target, true);
            }
            else
            {
                string folderName = new DirectoryInfo(source).Name;
                string target = Path.Combine(destination, folderName);
                if (!Directory.Exists(target))
                {
                    Directory.CreateDirectory(target);
                }
                foreach (string element in GetAllFileAndFolder(source))
                    Copy(element, target);
            }
        }

        /// <summary>
        /// The zip holds the directory's contents without the directory itself, and creation fails
        /// if outZipFile already exists.
        /// </summary>
        public static void CompressDirectory(string inDir, string outZipFile)
        {
            ZipFile.CreateFromDirectory(inDir, outZipFile, CompressionLevel.Optimal, false);
        }

        /// <summary>
        /// Lists only the direct children, subdirectories before files; Copy handles the deeper
        /// levels by recursion.
        /// </summary>
        private static List<string> GetAllFileAndFolder(string path)
        {
            List<string> list = new List<string>();
            foreach (string directory in Directory.GetDirectories(path))
            {
                list.Add(directory);
            }
            foreach (string file in Directory.GetFiles(path))
            {
                list.Add(file);
            }
            return list;
        }

        /// <summary>
        /// Anything without the Directory attribute counts as a file; a path that does not exist
        /// makes GetAttributes throw.
        /// </summary>
        private static bool IsFile(string path)
        {
            // get the file attributes for file or directory
            if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

    }
}
