/*
 * Reads values from WMI through System.Management. DoesWmiClassExist checks for a class by
 * querying meta_class, QueryWmi returns a named property from the first instance of a class, and
 * QueryWmiText casts that result to string. Class and field names are concatenated into the WQL
 * text exactly as passed.
 */
using System;
using System.Linq;
using System.Management;

namespace Intuit.Analytics.Client.Internal.Helper
{
    internal static class WmiUtilities
    {
        public static bool DoesWmiClassExist(string className)
        {
            // The class name is placed between double quotes in the meta_class query; an empty
            // result set gives false.
            var searcher = new ManagementObjectSearcher("SELECT * FROM meta_class WHERE __CLASS = \"" + className + "\"");
            var results = searcher.Get();
            if (results == null)
            {
                return false;
            }

            if (results.Count <= 0)
            {
                return false;
            }
            return true;
        }

        public static object QueryWmi(string className, string field)
        {
            object result = null;
            var queryEle = new WqlObjectQuery("SELECT " + field + " FROM " + className);
            var searcher = new ManagementObjectSearcher(queryEle);

            var results = searcher.Get();
            if ((results != null) && (results.Count >= 1))
            {
                // Returns from inside the loop on the first object, so only the first instance's
                // property is read; no instances gives null.
                foreach (ManagementObject item in results)
                {
                    return item[field];
                }
            }
            return result;
        }

        public static string QueryWmiText(string domain, string field)
        {
            // A null result stays null, but a property whose value is not a string makes this cast
            // throw InvalidCastException.
            return (string)WmiUtilities.QueryWmi(domain, field);
        }
    }
}
