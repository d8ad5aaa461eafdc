using System;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Prior-year values keyed by element index (1 to 5), then by item name such as "Tax".
    /// </summary>
    public class TaxHistoryData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TaxHistoryData()
        {
            // Instantiate a new dictionary that will be used to store a dictionary of values for each year.
            // The ECParser code uses key value pairs to communicate data to the ProductShell code (e.g. Name="Tax" Value="1234")
            // This class is used by ProductShell code to store/retrieve the values.  The ProductShell and data are in a single
            // tax history year are also represented with key-value pairs (e.g. Tax=1234)
            myHistoryDictionary = new Dictionary<int, Dictionary<String, double>>();

            // Explictly init the XML Schema to preload it once at startup.  If this class were logically a singleton,
            // there wouldn't be any threading issues.
            XmlDocument historyDataMap = TaxHistoryData.HistoryDataMap;
        }



        public string FedFormSetIdKey { get; set; }
        public void SetFedFormSetId(string fedFormSetId)
        {
            if (!string.IsNullOrEmpty(fedFormSetId))
            {
                // Drops the first 7 characters. A non-empty id shorter than that throws
                // ArgumentOutOfRangeException. A null or empty id leaves the key unchanged.
                this.FedFormSetIdKey = fedFormSetId.Substring(7);
            }
        }

        /// <summary>
        /// Gets or sets the path to the TaxHistoryDataMap.xml file used for automation tests
        /// </summary>
        public static string TestHistoryDataMapLocation { get; set; }

        /// <summary>
        /// Gets a singleton XmlDocument containing the contents of the TaxHistoryDataMap.xml file
        /// </summary>
        public static XmlDocument HistoryDataMap
        {
            get
            {
                if (sHistoryDataMap == null)
                {
                    XmlDocument map = new XmlDocument();
                    // No resolver, so the map load never fetches external DTDs or entities.
                    map.XmlResolver = null;
                    // Throws if the file is missing. In that case the field stays null and the
                    // next access tries the load again.
                    map.Load(GetHistoryDataMapFilePath());
                    sHistoryDataMap = map;
                }

                return sHistoryDataMap;
            }
        }
        private static XmlDocument sHistoryDataMap = null;

        /// <summary>
        /// File name of the history data map file
        /// </summary>
        private const string kTaxHistoryDataMapFile = "TaxHistoryDataMap.xml";

        /// <summary>
        /// XPath query that selects the history item for a form set, field id and element id
        /// </summary>
        private const String xpathGetHistoryItem = "/TaxHistoryData/FormSet[@FormSetId=\"{0}\"]/HistoryItem[@FieldId=\"{1}\"][@ElementId=\"{2}\"]";

        /// <summary>
        /// Gets the filepath to the history data map. The HistoryDataMap.xml file lives in the same
        /// directory as the executing assembly.
        /// </summary>
        /// <returns>The full path to the history data map file</returns>
        private static string GetHistoryDataMapFilePath()
        {
            string path = string.Empty;

            if (!String.IsNullOrEmpty(TestHistoryDataMapLocation))
            {
                // If the test location has been specified, use it for automation testing
                path = TestHistoryDataMapLocation;
            }
            else
            {
                // Path is the directory that the executing assembly is running in
                path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }


            // Appends the name with a backslash. For example "C:\\App" gives
            // "C:\\App\\TaxHistoryDataMap.xml". A test location must be a directory without a
            // trailing separator.
            return path + "\\" + kTaxHistoryDataMapFile;
        }







        /// <summary>
        /// Gets or sets the name stored in the history data
        /// </summary>
        public string Name
        {
            get { return myName; }
            set { myName = value; }
        }
        private string myName;


        /// <summary>
        /// An array of strings that indicate filing statuses for each year
        /// e.g. MarriedFilingJointly
        /// </summary>
        private string[] myFilingStatus = new string[5];

        /// <summary>
        /// Sets a filing status for a record in an array. E.g.
        ///     5th record is "MarriedFilingJointly"
        ///     4th record is "Single"
        ///     3rd record is "MarriedFilingJointly"
        /// </summary>
        /// <param name="elementIndex">Element in the array</param>
        /// <param name="status">filing status</param>
        public void SetFilingStatus(int elementIndex, string status)
        {
            // The history data should be a total of 5 years worth of data.  This syntax is designed
            // to fail safely (no exception if something odd pumped into the code) but it would be
            // better to throw a debug assert here.
            if (elementIndex >= 1 && elementIndex <= 5)
            {
                // Stored zero-based, so index 5 goes to slot 4. Out-of-range indexes are silently
                // ignored.
                myFilingStatus[elementIndex - 1] = status;
            }
        }

        /// <summary>
        /// Takes a string value and calls the method that takes a double value.  This method exists
        /// to simplify the calling code since all ECParser pairs are represented as strings.
        /// </summary>
        /// <param name="field">Historical field number (e.g. Tax)</param>
        /// <param name="element">Year number (1st, 2nd, etc. currently there are 5 required)</param>
        /// <param name="value">New value for the field/element combination</param>
        public void SetFieldValue(int field, int element, string value)
        {
            // Special handling for FieldId 1, ElementId 0 - aka Name
            if ((field == 1) && (element == 0))
            {
                // Field 1, element 0 is the name, not a number, so it bypasses parsing and the map
                // lookup.
                this.Name = value;
                return;
            }

            double aValue = 0;

            try
            {
                // Invariant culture means "1234.5" always parses the same way. Null, bad or
                // overflowing text stores 0 instead of throwing.
                aValue = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch(ArgumentNullException){}
            catch(FormatException){}
            catch(OverflowException){}
            this.SetFieldValue(field, element, aValue);
        }

        /// <summary>
        /// Overload of the SetFieldValue method that allows us to specify a double value
        /// </summary>
        /// <param name="field">Historical field number (e.g. Tax)</param>
        /// <param name="element">Year number (1st, 2nd, etc. currently there are 5 required)</param>
        /// <param name="value">New value for the field/element combination</param>
        public void SetFieldValue(int field, int element, double value)
        {
            //
            // Get the name/attribute values (e.g. Name="Tax" cce:Year="2007") from the Tax History Data Map
            //
            XmlNode node = null;

            try
            {
                // The key is the form set from SetFedFormSetId. If it was never set, the query
                // looks for an empty FormSetId. A value that matches no node stores nothing.
                node = TaxHistoryData.HistoryDataMap.SelectSingleNode(string.Format(xpathGetHistoryItem, this.FedFormSetIdKey, field, element));
            }
            catch (XPathException) 
            {
                // Fair number of updates to the data file have resulted in exceptions coming out of the XPath
                // query.  Major redesign is needed, but for now the code will safefail and not set the value.
                // Better solution is probably change the data format or just make the call to read directly
                // from Xml data
            }

            if (node != null)
            {
                // Save the year and Name string values (e.g. Tax)
                string stringYear = node.Attributes[TaxHistoryConst.kAttribYear].Value;
                string taxItemName = node.Attributes[TaxHistoryConst.kAttribName].Value;

                // Convert the string year to an int
                int nIndex = 0;
                // A missing or bad year attribute gives index 0, and the value is filed under 0.
                int.TryParse(stringYear, out nIndex);

                // A repeat of the same year and name overwrites the earlier value.
                if (myHistoryDictionary.ContainsKey(nIndex))
                {
                    // We already have a dictionary entry for this year start by just updating the item
                    myHistoryDictionary[nIndex][taxItemName] = value;
                }
                else
                {
                    // Otherwise create a new dictionary and add it to the main dictionary
                    Dictionary <string, double> newNameValuePairs = new Dictionary<string, double>();
                    newNameValuePairs[taxItemName] = value;
                    myHistoryDictionary[nIndex] = newNameValuePairs;
                }
            }
        }

        /// <summary>
        /// Retrieves the historical data information that applies to the data in a particular year.
        /// </summary>
        /// <param name="elementIndex">Element identifying the year for which to retrieve the information.</param>
        /// <returns>Tax History Year object holding the information.</returns>
        public TaxHistoryYear GetTaxYear(int elementIndex)
        {
            // Years with no data share one empty instance. Its TaxYear stays null and its values
            // read as 0.
            TaxHistoryYear myTaxYear = TaxHistoryYear.EmptyTaxYear;
            if (myHistoryDictionary.ContainsKey(elementIndex))
            {
                // Wraps the live dictionary, so later SetFieldValue calls show through the
                // returned object.
                myTaxYear = new TaxHistoryYear(myHistoryDictionary[elementIndex]);

                // The element counts back from kCurrentYear. For example 5 gives 2018 and 1 gives
                // 2014.
                int intTaxyear = kCurrentYear - (kCols - elementIndex);

                myTaxYear.TaxYear = intTaxyear.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return myTaxYear;
        }

        /// <summary>
        /// Retrieves the historical data information that applies to the data by tax year.
        /// </summary>
        /// <param name="taxYear">year for which to retrieve the information.</param>
        /// <returns>Tax History Year object holding the information.</returns>
        public TaxHistoryYear GetTaxYear(string taxYear)
        {
            int index = -1;

            // Only 2014 to 2018 match, as indexes 1 to 5.
            for (int i = 1; i <= kCols; i++)
            {
                int intTaxyear = kCurrentYear - (kCols - i);

                string stringTaxYear = intTaxyear.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (taxYear == stringTaxYear)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                return GetTaxYear(index);
            }

            // An unknown year returns null, while a known year with no data returns the shared
            // empty year. Callers must handle both.
            return null;
        }

        private Dictionary<int, Dictionary<String, double>> myHistoryDictionary;


        private const int kCols = 5;
        /// <summary>
        /// Fixes the history window at 2014 to 2018. Changing it shifts every year label.
        /// </summary>
        private const int kCurrentYear = 2018;
    }

    /// <summary>
    /// Contains tax history data as a key-value pair.
    /// </summary>
    public class TaxHistoryYear
    {
        /// <summary>
        /// Instance of an empty year, since it is used in multiple places this allows us to prevent having to 
        /// instantiate many of these histories each time the call is made.
        /// </summary>
        public static TaxHistoryYear EmptyTaxYear
        {
            get 
            {
                if (sEmptyTaxYear == null)
                {
                    // Created on first use and then shared by every caller. Nothing may write to
                    // it.
                    sEmptyTaxYear = new TaxHistoryYear();
                }

                return sEmptyTaxYear;
            }
        }
        private static TaxHistoryYear sEmptyTaxYear = null;

        /// <summary>
        /// Constructor does nothing but assign the dictionary of data for the year to the local container.
        /// </summary>
        /// <param name="inNameValuePairs">Dictionary of key-value pairs Tax History information</param>
        public TaxHistoryYear(Dictionary<String, double> inNameValuePairs)
        {
            myNameValuePairs = inNameValuePairs;
        }

        /// <summary>
        /// Generic constructor, leaves the dictionary unset
        /// </summary>
        public TaxHistoryYear()
        {            
        }

        /// <summary>
        /// Gets the value that corresponds to the key name that is passed in.
        /// </summary>
        /// <param name="fieldName">Key that relates to wanted data</param>
        /// <returns>The value that corresponds to the key that is passed in.</returns>
        public double GetValue(string fieldName)
        {
            if (myNameValuePairs != null)
            {
                if (myNameValuePairs.ContainsKey(fieldName))
                {
                    // Stored values win, so even a stored TotalTaxes overrides the computed one.
                    return myNameValuePairs[fieldName];
                }
            }

            // A missing key ends here. Names not listed below read as 0, so the recursive calls
            // for missing parts add 0.
            switch (fieldName)
            {
                // The following values are inferred from other data in the history and so 
                // don't bother querying the dictionaries for them.  Instead of adding
                // more columns to the QUARORIA record file, it's easy enough to sum these
                // values here.
                case "TotalTaxes":
                {
                    // Add the Tax, AlternateMinTax, and OtherTaxes and then
                    // subtract the TotalCredits
                    return this.GetValue("Tax") + 
                        this.GetValue("AlternativeMinTax") -
                        this.GetValue("TotalCredits") +
                        this.GetValue("OtherTaxes");
                }
                case "RefundOrTaxesOwed":
                {
                    double amountOwed = this.GetValue("AmountOwed");
                    // A positive amount owed is returned as a negative. For example 300 owed gives
                    // -300. Otherwise the refund is returned, which is 0 when absent.
                    if (amountOwed > 0)
                    {
                        return -1 * amountOwed;
                    }
                    else
                    {
                        return this.GetValue("Refund");
                    }
                }
                default:
                {
                    break;
                }
            }

            return 0;
        }

        /// <summary>
        /// Tax year property
        /// </summary>
        public string TaxYear
        {
            get { return myTaxYear; }
            set { myTaxYear = value; }
        }


        private Dictionary<String, double> myNameValuePairs;
        private string myTaxYear;
    }
}
