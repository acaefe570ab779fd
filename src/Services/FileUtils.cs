/*
 * Two file-system helpers: one parses an XML string and writes it to a file, the other empties a
 * directory tree.
 */
using System;
using System.IO;
using System.Xml;

namespace PrilaRo.Mes.WebServer.Services
{
    public static class FileUtils
    {
        /// <summary>
        /// 保存Xml数据到文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="xmlData"></param>
        public static void SaveXmlDataToFile(string filePath, string xmlData)
        {
            var xmlDoc = new XmlDocument();
            // A null resolver keeps external references in the XML from being fetched while
            // loading. Invalid XML throws in LoadXml before any file is written.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlData);
            xmlDoc.Save(filePath);
        }


        public static void DeleteDirectoryFolder(string directory)
        {
            // Removes everything inside the directory but leaves the directory itself in place.
            var itemSys = Directory.GetFileSystemEntries(directory);

            foreach (var item in itemSys)
            {
                if (File.Exists(item))
                {
                    var fileInfo = new FileInfo(item);
                    // Clears the read-only flag, found by searching the attribute text, because
                    // File.Delete fails on read-only files.
                    if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fileInfo.Attributes = FileAttributes.Normal;
                    File.Delete(item);
                }
                else
                {
                    var dir = new DirectoryInfo(item);
                    var changeFilesLength = dir.GetFileSystemInfos().Length;
                    // Directory.Delete without the recursive flag needs an empty folder, so a
                    // non-empty subfolder is emptied first.
                    if (changeFilesLength != 0)
                    {
                        DeleteDirectoryFolder(dir.FullName);
                    }
                    Directory.Delete(item);
                }
            }
        }
    }
}
