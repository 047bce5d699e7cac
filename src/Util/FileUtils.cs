/*
 * Writes text to a file only when it differs from what is already there, and logs any I/O error
 * instead of throwing.
 */
using System;
using System.IO;

namespace Util
{
    public class FileUtils
    {
        /// <summary>
        /// Returns true only when a write happened; false means the content matched or the write
        /// failed. Null content is written as empty text. A failed read is logged and the write is
        /// still attempted.
        /// </summary>
        public static bool SaveContent(string filePath, string content)
        {
            if (content == null)
            {
                content = string.Empty;
            }
            try
            {
                if (File.Exists(filePath))
                {
                    string existing = File.ReadAllText(filePath);
                    if (content.Equals(existing))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            try
            {
                File.WriteAllText(filePath, content);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return false;
        }
    }
}
