using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// Path and hex helpers shared by the web board service; every path check here assumes
    /// Windows-style separators.
    /// </summary>
    internal static class Utils
    {
        public static string Format(string text, params object[] args)
        {
            // Invariant culture keeps numbers and dates in formatted paths independent of the
            // server locale.
            return string.Format(CultureInfo.InvariantCulture, text, args);
        }

        /// <summary>
        /// Replaces special folder names in the file name.
        /// </summary>
        /// <param name="input">
        /// The input string to process.
        /// </param>
        /// <returns>
        /// The string with special folders expanded.
        /// </returns>
        public static string ReplaceSpecialFolderNames(string input)
        {
            // Null or empty input yields null, so callers treat it as "no path" rather than an
            // empty string.
            if (string.IsNullOrEmpty(input))

                return null;

            // A UNC prefix or a drive letter at index 1 marks an absolute path, which is returned
            // untouched.
            if (input.Length > 1 && ((input[0] == '\\' && input[1] == '\\') || input[1] == ':'))

                return input;

            // Only a leading '%' triggers expansion; a one-character input other than '%' also
            // ends here.
            if (input[0] != '%')

                return input;

            string folderName = null;
            string pathTail = null;
            // The closing '%' is searched from index 1 so the opening one is not matched again.
            int closingPercent = input.IndexOf('%', 1);

            // With no closing '%', the whole remainder is the folder name and nothing follows it.
            if (closingPercent == -1)
            {
                folderName = input.Substring(1);
                pathTail = string.Empty;
            }
            else
            {
                // For "%AppData%\logs" this gives folder "AppData" and tail "\logs".
                folderName = input.Substring(1, closingPercent - 1);
                pathTail = input.Substring(closingPercent + 1);
            }

            var path = new StringBuilder();

            try
            {
                // Enum names are tried first, case-insensitively, so "%appdata%" matches
                // Environment.SpecialFolder.ApplicationData.
                var specialFolder = (Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), folderName, true);
                path.Append(Environment.GetFolderPath(specialFolder));
            }
            catch (Exception)
            {
                // A name that is not a special folder falls back to an environment variable of the
                // same name.
                string val = Environment.GetEnvironmentVariable(folderName);

                // An unknown name expands to nothing, leaving only the tail, for example "\logs".
                if (val != null)
                {
                    path.Append(val);
                }
            }

            path.Append(pathTail);

            return path.ToString();
        }

        /// <summary>
        /// Gets a full path to the existinng directory based on the provided path.
        /// </summary>
        /// <param name="dirPath">
        /// Path to the directory.
        /// </param>
        /// <param name="checkCurrentDirectory">
        /// When true, tries to find the directory in the current directory.
        /// </param>
        /// <param name="throwOnError">
        /// When true, throws exceptions on error.
        /// </param>
        /// <returns>
        /// The full existing path to the directory.
        /// </returns>
        public static string GetAbsoluteDirectoryPath(
            string dirPath,
            bool checkCurrentDirectory,
            bool throwOnError)
        {
            return Utils.GetAbsoluteDirectoryPath(dirPath, checkCurrentDirectory, throwOnError, false);
        }

        /// <summary>
        /// Gets a full path to the existinng directory based on the provided path.
        /// </summary>
        /// <param name="dirPath">
        /// Path to the directory.
        /// </param>
        /// <param name="checkCurrentDirectory">
        /// When true, tries to find the directory in the current directory.
        /// </param>
        /// <param name="throwOnError">
        /// When true, throws exceptions on error.
        /// </param>
        /// <param name="createAlways">
        /// Create directory if it is not exist
        /// </param>
        /// <returns>
        /// The full existing path to the directory.
        /// </returns>
        public static string GetAbsoluteDirectoryPath(
            string dirPath,
            bool checkCurrentDirectory,
            bool throwOnError,
            bool createAlways)
        {
            // The raw input is kept so the error message shows what the caller passed, not the
            // expansion.
            string unexpandedPath = dirPath;

            dirPath = ReplaceSpecialFolderNames(dirPath);

            if (!string.IsNullOrEmpty(dirPath))
            {
                var dir = new DirectoryInfo(dirPath);

                // Same absolute-path test as in ReplaceSpecialFolderNames; keep the two in step.
                bool fullPath = dirPath.StartsWith("\\\\", StringComparison.Ordinal) || dirPath.IndexOf(':') == 1;

                if (fullPath)
                {
                    if (dir.Exists) return dirPath;

                    // A missing absolute directory is created only on request; otherwise control
                    // falls to the error handling below.
                    if (createAlways && !dir.Exists)
                    {
                        dir = Directory.CreateDirectory(dirPath);

                        return dir.FullName;
                    }
                }

                if (!fullPath)
                {
                    if (checkCurrentDirectory)
                    {
                        if (!dir.Exists)
                        {
                            // The relative path is retried against the current directory when the
                            // plain lookup fails.
                            dir = new DirectoryInfo(Format("{0}\\{1}", Environment.CurrentDirectory, dirPath));
                        }
                    }

                    if (!dir.Exists)
                    {
                        // As a last resort the path is resolved next to the executable named in
                        // the first command-line argument.
                        string cmdName = Environment.GetCommandLineArgs()[0];
                        var fi = new FileInfo(cmdName);
                        if (fi.Exists)
                        {
                            dir = new DirectoryInfo(Format("{0}\\{1}", fi.DirectoryName, dirPath));
                        }
                    }

                    if (dir.Exists) return dir.FullName;

                    if (createAlways)
                    {
                        // Creation uses the unresolved relative path, so it lands under the
                        // process current directory.
                        dir = Directory.CreateDirectory(dirPath);

                        return dir.FullName;
                    }
                }
            }

            // Reached for empty input or a directory that was not found and not created.
            if (throwOnError)
            {
                string msg = string.Format("Directory does not exist: {0}\r\nCurrent directory is: {1}",
                                           unexpandedPath, Environment.CurrentDirectory);

                throw new InvalidOperationException(msg);
            }

            return null;
        }

        /// <summary>
        /// Gets a full path to the existing file based on the provided path.
        /// </summary>
        /// <param name="filePath">
        /// Path to the existing file.
        /// </param>
        /// <returns>
        /// A full path to the existing file.
        /// </returns>
        public static string GetAbsoluteFilePath(string filePath)
        {
            // Defaults: no current-directory search, throw when missing, never create.
            return Utils.GetAbsoluteFilePath(filePath, false, true, false);
        }

        /// <summary>
        /// Gets a full path to the existing file based on the provided path.
        /// </summary>
        /// <param name="filePath">
        /// Path to the existing file.
        /// </param>
        /// <param name="checkCurrentDirectory">
        /// When true, tries to find the directory in the current directory.
        /// </param>
        /// <param name="throwOnError">
        /// When true, throws exceptions on error.
        /// </param>
        /// <param name="createAlways">
        /// Create directory if it is not exist
        /// </param>
        /// <returns>
        /// A full path to the existing file.
        /// </returns>
        public static string GetAbsoluteFilePath(string filePath, bool checkCurrentDirectory, bool throwOnError, bool createAlways)
        {
            // Expansion happens before the existence checks, so the error message shows the
            // expanded path.
            filePath = Utils.ReplaceSpecialFolderNames(filePath);

            if (!string.IsNullOrEmpty(filePath))
            {
                var fi = new FileInfo(filePath);

                bool fullPath = filePath.StartsWith("\\\\", StringComparison.Ordinal) || filePath.IndexOf(':') == 1;

                if (fullPath)
                {
                    if (fi.Exists) return filePath;

                    // CreateFile runs only for a missing absolute path; an existing file has
                    // already returned.
                    if (createAlways)

                        return CreateFile(fi, filePath, throwOnError);
                }

                if (!fullPath)
                {
                    if (checkCurrentDirectory)
                    {
                        if (!fi.Exists)
                        {
                            fi = new FileInfo(Format("{0}\\{1}", Environment.CurrentDirectory, filePath));
                        }
                        // Found or created here, the executable-directory lookup below is skipped.
                        if (fi.Exists) return fi.FullName;

                        if (createAlways)

                            return CreateFile(fi, filePath, throwOnError);
                    }

                    if (!fi.Exists)
                    {
                        string cmdName = Environment.GetCommandLineArgs()[0];
                        var cmdFile = new FileInfo(cmdName);
                        if (cmdFile.Exists)
                        {
                            // The path is resolved next to the executable named in the first
                            // command-line argument.
                            fi = new FileInfo(Format("{0}\\{1}", cmdFile.DirectoryName, filePath));
                        }
                        if (fi.Exists) return fi.FullName;

                        if (createAlways)

                            return CreateFile(fi, filePath, throwOnError);
                    }
                }
            }

            if (throwOnError)
            {
                string msg = string.Format("File does not exist: {0}\r\nCurrent directory is: {1}",
                           filePath, Environment.CurrentDirectory);

                throw new InvalidOperationException(msg);
            }

            return null;
        }

        /// <summary>
        /// Creates an empty file and any missing parent directories, then returns the full path of
        /// the created file.
        /// </summary>
        private static string CreateFile(FileInfo file, string filePath, bool throwOnError)
        {
            try
            {
                if (!file.Directory.Exists)
                {
                    Directory.CreateDirectory(file.DirectoryName);
                }

                // CreateNew throws if the file already exists; the stream is only opened to create
                // the file and is closed at once.
                using (var fs = file.Open(FileMode.CreateNew, FileAccess.ReadWrite))
                {
                    return file.FullName;
                }
            }
            catch (Exception)
            {
                // When throwOnError is false, a failure returns null, as for a file not found.
                if (throwOnError) throw;

                return null;
            }
        }

        #region System.Buffer

        /// <summary>
        /// Converts a byte array to a hex string.
        /// </summary>
        /// <param name="buffer">
        /// The byte array to convert.
        /// </param>
        /// <returns>
        /// The resulting hex string.
        /// </returns>
        public static string ToHexString(byte[] buffer)
        {
            // Null and empty arrays both give an empty string.
            if (buffer == null || buffer.Length == 0) return string.Empty;

            var hex = new StringBuilder(buffer.Length * 2);

            for (int i = 0; i < buffer.Length; i++)
            {
                // Two uppercase digits per byte: {0x0A, 0xFF} becomes "0AFF".
                hex.AppendFormat("{0:X2}", buffer[i]);
            }

            return hex.ToString();
        }

        /// <summary>
        /// Converts a hex string to a byte array.
        /// </summary>
        /// <param name="buffer">
        /// The hex string to convert.
        /// </param>
        /// <returns>
        /// The byte array represented by the string.
        /// </returns>
        public static byte[] FromHexString(string buffer)
        {
            if (buffer == null) return null;

            // Null gives null, but an empty string gives an empty array.
            if (buffer.Length == 0) return new byte[0];

            string str = buffer.ToUpperInvariant();
            // An odd length rounds up: "ABC" needs 2 bytes.
            var bytes = new byte[str.Length / 2 + str.Length % 2];

            // Parsing stops at the first non-hex character, leaving the remaining bytes zero.
            for (int i = 0; i < (bytes.Length * 2); i += 2)
            {
                int pos = "0123456789ABCDEF".IndexOf(str[i]);
                if (pos == -1) break;
                byte b = (byte)pos;
                b <<= 4;

                // A trailing lone digit becomes the high nibble: "ABC" gives {0xAB, 0xC0}.
                if (i < str.Length - 1)
                {
                    pos = "0123456789ABCDEF".IndexOf(str[i + 1]);
                    if (pos == -1) break;

                    b += (byte)pos;
                }

                bytes[i / 2] = b;
            }

            return bytes;
        }

        #endregion
    }
}
