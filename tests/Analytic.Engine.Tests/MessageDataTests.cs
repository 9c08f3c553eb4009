/*
 * Tests the message data model and its encodings. One test sends a map holding scalars, an array,
 * a binary item, a written stream and a nested map through JSON text and checks that it comes back
 * equal. Another builds arrays from objects and clones an email, a grid table and a serializing
 * object. The last sends value lists and colours through MsgEncode and MsgDecode, and checks that
 * decoding data of the wrong shape throws MsgDataTypeException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Analytic.Engine;
using Xunit;

namespace Analytic.Engine.Tests
{
    public class MessageDataTests
    {
        public class Account : MsgSerializingObject
        {
            public string Name { get; set; } = "";
            public decimal Salary { get; set; }

            /// <summary>
            /// CopyFrom copies both properties from another Account.
            /// </summary>
            public override void CopyFrom(object o)
            {
                var account = (Account)o;
                Name = account.Name;
                Salary = account.Salary;
            }
        }

        [Fact]
        public void JsonTextGivesBackTheSameMap()
        {
            var stream = new MsgDataStream();
            var date = new DateTime(2026, 12, 18, 17, 20, 50);
            var culture = CultureInfo.CurrentCulture;
            // The stream is written under German culture and the culture is then restored, so the
            // round trip must not depend on the culture that was current at write time.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var writer = new MsgDataStreamWriter(stream);
            writer.Write("streamed");
            writer.Write(date);
            CultureInfo.CurrentCulture = culture;
            var array = new MsgDataArray();
            array.AddItem(new MsgDataScalar("one"));
            array.AddItem(new MsgDataBinary(new byte[] { 0, 8, 255 }));
            var map = new MsgDataMap();
            map.PutValue("Name", "Smith");
            map.PutValue("Amount", 12.5m);
            map.PutItem("List", array);
            map.PutItem("Stream", stream);
            map.PutItem("Nested", new MsgDataMap(new Dictionary<string, object> { { "Flag", true } }));

            var decoded = (MsgDataMap)MsgData.CreateFromJsonText(map.ToJsonString());

            Assert.True(map.Equals(decoded));
            // The second array item must come back as binary, not as a string.
            Assert.IsType<MsgDataBinary>(decoded.GetArray("List")[1]);
            var reader = new MsgDataStreamReader(decoded.GetStream("Stream"));
            // Stream values are read back in the order they were written: the string first, then
            // the date.
            Assert.Equal(("streamed", date), (reader.ReadString(), reader.ReadDateTime()));
            Assert.True(decoded.GetMap("Nested").GetBoolean("Flag"));
            Assert.Null(MsgData.CreateFromJsonText("null"));
        }

        [Fact]
        public void ObjectsTravelAsArraysAndClones()
        {
            var fonts = new List<FontInfo> { new FontInfo(1, "Title", "Arial", 14.5f, FontInfo.FontOptions.Bold | FontInfo.FontOptions.Italic), new FontInfo(2, "Calibri", 9f) };
            fonts[0].Color = new ColorData(10, 20, 30);
            // The plain string is left out of the array; only the FontInfo and the MsgData item
            // are kept, which gives the count of 2 asserted below.
            var mixed = MsgDataArray.CreateFromObjects(new object[] { fonts[0], new MsgDataScalar("raw"), "skipped" });

            var decoded = MsgDataArray.CreateFromObjects(fonts).DecodeToList<FontInfo>();

            Assert.Equal(new[] { "Arial, 14.5 pt, Bold, Italics", "Calibri, 9 pt" }, decoded.ConvertAll(f => f.FontDescription));
            Assert.Equal("Title", decoded[0].DisplayName);
            Assert.True(decoded[0].Color.Matches(Color.FromArgb(10, 20, 30)));
            Assert.Equal(2, mixed.Count);
            Assert.Equal("raw", ((MsgDataScalar)mixed[1]).Data);

            var account = new Account { Name = "Payroll", Salary = 1234.56m };
            var copy = new Account();
            copy.MsgDecode(account.MsgEncode());
            Assert.Equal(("Payroll", 1234.56m), (copy.Name, copy.Salary));
            // Decoding an empty map leaves Name unchanged, so fields missing from the data keep
            // their current values.
            copy.MsgDecode(new MsgDataMap());
            Assert.Equal("Payroll", copy.Name);

            var email = new EmailDefinition { FromAddress = "a@example.org", ToAddresses = new[] { "b@example.org" }, Subject = "Say \"hi\"", IsHtml = true };
            var emailClone = email.Clone();
            Assert.Equal((email.Subject, email.IsHtml), (emailClone.Subject, emailClone.IsHtml));
            Assert.Equal(email.ToAddresses, emailClone.ToAddresses);

            var table = new GridDataTable();
            table.Columns.Add(new GridColumn("Name", typeof(string)));
            table.Columns.Add(new GridColumn("Count", typeof(int)) { DecimalPlaces = 0, CanTotal = true });
            table.Columns.Add(new GridColumn("Amount", typeof(decimal)));
            table.Rows.Add("first", 3, 1.25m);
            // A DBNull cell must survive the clone as DBNull.Value.
            table.Rows.Add("second", DBNull.Value, 2m);

            var tableClone = MsgEncodableClone.Clone(table);

            Assert.Equal(2, tableClone.Rows.Count);
            Assert.Equal(typeof(int), tableClone.Columns[1].DataType);
            Assert.True(((GridColumn)tableClone.Columns[1]).CanTotal);
            Assert.Equal(new object[] { "first", 3, 1.25m }, tableClone.Rows[0].ItemArray);
            Assert.Equal(DBNull.Value, tableClone.Rows[1][1]);
        }

        [Fact]
        public void ValueListsAndColoursSurviveEncoding()
        {
            var lists = new ValueListCollection();
            lists.AddList("Grades", true);
            // The list name "grades" reaches the list added as "Grades", so list lookup ignores
            // case.
            lists.AddValue("grades", "K", isSystemValue: true);
            lists.AddValue("Grades", "1");
            // Adding to an unknown list creates nothing. Reading lists["Titles"] through the
            // indexer does create that list, so two lists are expected after decoding.
            lists.AddValue("Missing", "ignored");
            lists["Titles"].Items.Add(new ValueListItem("Teacher"));

            var decoded = new ValueListCollection();
            decoded.MsgDecode(lists.MsgEncode());

            Assert.Equal(2, decoded.ValueLists.Count);
            Assert.True(decoded["GRADES"].Editable);
            Assert.Equal(new[] { "K", "1" }, decoded["Grades"].Items.ConvertAll(i => i.Value));
            Assert.True(decoded["Grades"].Items[0].IsSystemValue);
            // ContainsValue matches "teacher" against "Teacher", ignoring case.
            Assert.True(decoded["Titles"].ContainsValue("teacher"));
            Assert.False(decoded["Titles"].ContainsValue("Principal"));

            var colour = new ColorData(Color.Teal);
            var decodedColour = new ColorData(0, 0, 0);
            decodedColour.MsgDecode(colour.MsgEncode());
            Assert.True(decodedColour.Matches(Color.Teal));

            // A scalar passed where a collection is expected, or an array passed where a colour is
            // expected, throws MsgDataTypeException.
            Assert.Throws<MsgDataTypeException>(() => decoded.MsgDecode(new MsgDataScalar("x")));
            Assert.Throws<MsgDataTypeException>(() => decodedColour.MsgDecode(new MsgDataArray()));
        }
    }
}
