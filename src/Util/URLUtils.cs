using System.Collections.Generic;

namespace Util
{
    public class URLUtils
    {
        public URLUtils()
        {
        }

        public static string[] GetSegments(string url)
        {
            string[] result = null;
            try
            {
                var parsedUri = new System.Uri(url);
                var urlSegments = parsedUri.Segments;
                var realSegments = new List<string>();
                foreach (var segment in urlSegments)
                {
                    // Drops the lone root "/" segment and strips the trailing slash from each of
                    // the others.
                    if (!"/".Equals(segment))
                    {
                        realSegments.Add(segment.Replace("/", ""));
                    }
                }
                result = realSegments.ToArray();
            }
            catch (System.Exception)
            {
                // A null, relative or malformed URL makes the Uri constructor throw, and the
                // result is then an empty array.
                result = new string[0];
            }
            return result;
        }
    }
}
