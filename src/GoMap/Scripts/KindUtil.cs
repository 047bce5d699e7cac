/*
 * Reads a feature's "kind" property and splits off an optional trailing digit. ParseKind maps the
 * remaining name to GOFeatureKind, GetLayer turns the digit into a signed layer, and IsBridge
 * reports a digit not preceded by an underscore.
 */
using System.Collections.Generic;
using GoMap.Scripts;
using Sharpen;

namespace GoMap.Scripts
{
    public static class KindUtil
    {
        /// <summary>
        /// Keys are enum value names, so lookups are case-sensitive and must match the enum
        /// spelling exactly.
        /// </summary>
        private static readonly Dictionary<string, GOFeatureKind> Kinds = EnumMap<GOFeatureKind>();

        private static Dictionary<string, T> EnumMap<T>()
        {
            var map = new Dictionary<string, T>();
            foreach (var v in System.Enum.GetValues(typeof(T)))
            {
                map.Add(v.ToString(), (T) v);
            }
            return map;
        }
        
        public static GOFeatureKind ParseKind(TileFormat.GoFeature feature)
        {
            var rkind = Maps.GetOrNull(feature.Properties, "kind") as string;
            if (rkind == null)
            {
                return GOFeatureKind.unknown;
            }

            if (rkind.Length > 2 && char.IsDigit(rkind[rkind.Length - 1]))
            {
                // Strips one trailing digit and any underscore before it: "road_2" and "road2"
                // both become "road", but "road12" becomes "road1".
                rkind = rkind.Substring(0, rkind.Length - (rkind[rkind.Length - 2] == '_' ? 2 : 1));
            }
            return Maps.GetOrDefault(Kinds, rkind, GOFeatureKind.unknown);
        }

        public static int GetLayer(TileFormat.GoFeature feature)
        {
            var rkind = Maps.GetOrNull(feature.Properties, "kind") as string;
            if (rkind != null && rkind.Length > 2 && char.IsDigit(rkind[rkind.Length - 1]))
            {
                // "road_2" gives -2 and "road2" gives 2; only the last digit counts, so "road12"
                // gives 2.
                return rkind[rkind.Length - 2] != '_' ? (rkind[rkind.Length - 1] - '0') : -(rkind[rkind.Length - 1] - '0');
            }
            return 0;
        }

        public static bool IsBridge(TileFormat.GoFeature feature)
        {
            var rkind = Maps.GetOrNull(feature.Properties, "kind") as string;
            return rkind != null && rkind.Length > 2 && char.IsDigit(rkind[rkind.Length - 1]) && rkind[rkind.Length - 2] != '_';
        }
    }
}
