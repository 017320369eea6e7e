/*
 * Reads the jobs' JSON inputs. Missing keys yield a default value instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace Example
{
    /// <summary>
    /// Reads the jobs' JSON inputs; the default inputs ship in the example's data folder.
    /// </summary>
    public static class Data
    {
        public static string Path(string name)
        {
            // Default inputs are resolved in a "data" folder under the app's base directory.
            return System.IO.Path.Combine(AppContext.BaseDirectory, "data", name);
        }

        public static IEnumerable<JsonData> Items(JsonData array)
        {
            for (int i = 0; i < array.Count; i++)
            {
                yield return array[i];
            }
        }

        public static long Long(JsonData json, string key)
        {
            // Numbers are parsed from their JSON text with the invariant culture, so integers and
            // decimals both read the same everywhere. A missing key gives 0.
            return json.Keys.Contains(key) ? long.Parse(json[key].ToJson(), CultureInfo.InvariantCulture) : 0;
        }

        public static float Float(JsonData json, string key, float fallback = 0f)
        {
            // A missing key gives the fallback.
            return json.Keys.Contains(key) ? float.Parse(json[key].ToJson(), CultureInfo.InvariantCulture) : fallback;
        }

        public static bool Bool(JsonData json, string key)
        {
            // A missing key reads as false.
            return json.Keys.Contains(key) && (bool)json[key];
        }
    }
}
