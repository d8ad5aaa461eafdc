/*
 * Tests two readers of forms data. The first is the availability classes bound by XmlSerializer,
 * with their date properties. The second is TaxHistoryData, which reads a field-to-year map from a
 * folder set through a static test location and files values by year and name. The history test
 * points that static at a temporary folder and resets it in finally, so later tests see the
 * default location again.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Intuit.Dalvevik.Quaroria.Service.Forms;
using Intuit.Dalvevik.Quaroria.Service.Forms.Availability;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.Service.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// The first form has both a planned and an actual e-file date but only a planned print
        /// date; the second has an e-file date that does not parse and printable set to false.
        /// </summary>
        const string FormsAvail = @"<formsavail timestamp='t'><platform type='win'><product type='fed'>
              <formset formsetid='94T' title='Federal'>
                <form formid='1040' efilable='true' plannedefdate='2019-01-20' actualefdate='2019-01-15' plannedprintdate='2019-01-10' />
                <form formid='8606' printable='false' plannedprintdate='2019-03-01' plannedefdate='not a date' />
              </formset></product></platform></formsavail>";

        [Fact]
        public void FormItemsReadFromTheAvailabilityFilePreferActualDates()
        {
            var avail = (formsavail)new XmlSerializer(typeof(formsavail)).Deserialize(new StringReader(FormsAvail));
            var forms = avail.platform.product.formset.formList;
            Assert.Equal("94T", avail.platform.product.formset.formsetid);

            FormItem f1040 = forms[0], f8606 = forms[1];
            Assert.True(f1040.efilable && f1040.efilableSpecified);
            // When both dates are present, the actual e-file date wins over the planned one.
            Assert.True(f1040.HasActualEFDate);
            Assert.Equal(new DateTime(2019, 1, 15), f1040.EFDateTime);
            Assert.False(f1040.HasActualPrintDate);
            // With no actual print date, PrintDate falls back to the planned one.
            Assert.Equal(new DateTime(2019, 1, 10), f1040.PrintDate);
            Assert.False(f8606.printable);
            // A date that does not parse gives today's date instead of an exception.
            Assert.Equal(DateTime.Today, f8606.EFDateTime);

            // The null and empty arguments still add their line breaks, so the name ends in two
            // newlines.
            Assert.Equal("W-2" + Environment.NewLine + "Wages" + Environment.NewLine + Environment.NewLine,
                new FormsAvailableInfo("W-2", "Wages", null, "", "", "").DisplayName);
        }

        [Fact]
        public void TaxHistoryFilesValuesByTheMapsYearAndName()
        {
            string dir = Path.Combine(Path.GetTempPath(), "thd-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            // Each entry ties a field id and an element id to a year index and a value name; field
            // 2 appears under both year index 1 and year index 5, while fields 1 and 9 have no
            // entry.
            File.WriteAllText(Path.Combine(dir, "TaxHistoryDataMap.xml"), @"<TaxHistoryData><FormSet FormSetId='94T'>
                <HistoryItem FieldId='2' ElementId='1' Year='1' Name='Tax' />
                <HistoryItem FieldId='2' ElementId='5' Year='5' Name='Tax' />
                <HistoryItem FieldId='3' ElementId='5' Year='5' Name='TotalCredits' />
                <HistoryItem FieldId='4' ElementId='5' Year='5' Name='AmountOwed' />
                <HistoryItem FieldId='5' ElementId='1' Year='1' Name='Refund' />
              </FormSet></TaxHistoryData>");
            // Static location read by TaxHistoryData; it is set before the instance is created.
            TaxHistoryData.TestHistoryDataMapLocation = dir;
            try
            {
                var history = new TaxHistoryData();
                history.SetFedFormSetId("Federal94T");
                // Field 1 has no map entry, yet it still sets Name, as asserted below.
                history.SetFieldValue(1, 0, "Jane Doe");
                history.SetFieldValue(2, 5, "1234.5");
                // Values may be given as strings or as doubles.
                history.SetFieldValue(3, 5, 200.0);
                history.SetFieldValue(4, 5, "300");
                // A non-numeric value for Tax in year index 1 reads back as 0.
                history.SetFieldValue(2, 1, "not a number");
                history.SetFieldValue(5, 1, "75");
                // An unmapped field and element are ignored.
                history.SetFieldValue(9, 9, "999");

                Assert.Equal("Jane Doe", history.Name);
                TaxHistoryYear latest = history.GetTaxYear(5);
                // A year can be fetched by its index or by its year string; the test pairs index 5
                // with the latest year and index 1 with the earliest.
                Assert.Equal("2018", latest.TaxYear);
                Assert.Equal(1234.5, latest.GetValue("Tax"));
                // TotalTaxes is Tax less TotalCredits: 1234.5 - 200 = 1034.5.
                Assert.Equal(1034.5, latest.GetValue("TotalTaxes"));
                // With no Refund in this year, RefundOrTaxesOwed is AmountOwed negated: 300 owed
                // gives -300.
                Assert.Equal(-300, latest.GetValue("RefundOrTaxesOwed"));
                TaxHistoryYear first = history.GetTaxYear("2014");
                Assert.Equal(0, first.GetValue("Tax"));
                // Where a Refund is present it is returned as a positive value, here 75.
                Assert.Equal(75, first.GetValue("RefundOrTaxesOwed"));
                // An index with no values returns the shared EmptyTaxYear, while an unknown year
                // string returns null.
                Assert.Same(TaxHistoryYear.EmptyTaxYear, history.GetTaxYear(3));
                Assert.Null(history.GetTaxYear("2013"));
            }
            finally
            {
                TaxHistoryData.TestHistoryDataMapLocation = null;
                Directory.Delete(dir, true);
            }
        }
    }
}
