using System;
using System.IO;

namespace TestHarness
{
    public class FileDirectory
    {
        private string _path = "./FileDirectory/";
        public FileDirectory()
        {
            Console.Write("\nCreating File directory in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
            // Resolved against the current working directory at construction, so launching from
            // another folder points elsewhere.
            _absolutePath = Path.GetFullPath(_path);
        }

        public static string absolutePath
        {
            get
            {
                // The static path is set only by the constructor, so a throwaway instance fills it
                // on first access.
                if( _absolutePath == null )
                    new FileDirectory();
                return _absolutePath;
            }
        }

        /// <summary>
        /// Copies each name from the stored folder into destination, overwriting existing copies;
        /// a name resolving outside either folder is skipped, and the first failing copy throws
        /// and leaves later files uncopied.
        /// </summary>
        public static void GetFiles(string destination, string[] files)
        {
            foreach (var file in files)
            {
                string sourcepath = Path.Combine(absolutePath, file);
                // A rooted file name or ".." would make Path.Combine leave either folder, so such a
                // name is skipped.
                string targetpath = Path.Combine(destination, file);
                if (!IsInsideFolder(absolutePath, sourcepath) || !IsInsideFolder(destination, targetpath))
                {
                    Console.Write("\n  Skipping \"{0}\": not inside the file directory or \"{1}\"\n", file, destination);
                    continue;
                }
                File.Copy(sourcepath, targetpath, true);    
            }
        }
        static bool IsInsideFolder(string baseFolder, string candidate)
        {
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(candidate).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        static string _absolutePath = null;
    }

    class Program
    {
        static void Main(string[] args)
        {
            new FileDirectory();
            string[] files = { "TestRequest.xml" };
            try
            {
                FileDirectory.GetFiles("c:/temp/", files);
                Console.WriteLine("File is Successfully copied.");
            }
            catch (Exception ex)
            {
                Console.WriteLine("File is not copied because of exception: {0}.", ex.Message);
            }
        }
    }
}
