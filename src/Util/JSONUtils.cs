/*
 * Serializes a List<T> into a JSON array by serializing each element with JsonUtility and joining
 * the results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Util
{
    public class JSONUtils
    {
        private JSONUtils()
        {
        }

        public static string ToJson<T>(List<T> list)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            int i = 0;
            foreach (T el in list)
            {
                i++;
                sb.Append(JsonUtility.ToJson(el));
                // The counter skips the comma after the last element; an empty list gives "[]".
                if (i != list.Count) sb.Append(",");
            }
            sb.Append("]");
            return sb.ToString();
        }
    }
}
