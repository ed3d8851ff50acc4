/*
 * Checks the helper library's small utilities one behaviour at a time: string extensions, enum
 * description and binding helpers, grid sorting, field mappings built from a title row, collection
 * joining, random strings, and activation codes built from licence components. Each test builds
 * its inputs inline and asserts exact outputs, so a failing assertion points at the helper whose
 * contract changed. The binding test shows a real form before reading the bound controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ActivationCodeLibrary;
using Fast_Timecard_Entry.Model;
using Xunit;

namespace Helpers.Tests
{
    public class HelperTests
    {
        [Fact]
        public void StringExtensions()
        {
            // Left takes at most the given count, so a count beyond the length returns the whole
            // string. Right rejects a negative count with ArgumentException.
            Assert.Equal("ab", "abc".Left(2));
            Assert.Equal("abc", "abc".Left(10));
            Assert.Equal("bc", "abc".Right(2));
            Assert.Throws<ArgumentException>(() => "abc".Right(-1));
            // Cleanup drops the inner dash as well as the space, so "a-b " becomes "ab".
            // CleanupEnd and CleanupStart trim only the ends and keep the dash.
            Assert.Equal("ab", "a-b ".Cleanup());
            Assert.Equal("a-b", " a-b ?".CleanupEnd().CleanupStart());
            // With the same text given for both arguments, CleanupEnd throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => "x ".CleanupEnd(" ", " "));
            // The delimiter goes in only when both sides are non-empty. "a" and "b" give "a, b",
            // while an empty side yields the other side alone.
            Assert.Equal("a, b", "a".AppendWithDelimiter("b", ", "));
            Assert.Equal("b", "".AppendWithDelimiter("b", ", "));
            Assert.Equal("a", "a".AppendWithDelimiter("", ", "));
            // Between includes its upper bound: "E002" lies within "E001".."E002" and "E003" does
            // not.
            Assert.True("E002".Between("E001", "E002"));
            Assert.False("E003".Between("E001", "E002"));
            // SqlSafe doubles each single quote, so O'Brien becomes O''Brien.
            Assert.Equal("O''Brien", "O'Brien".SqlSafe());
            // Normalize pads to the width on the chosen side with the given character. "42" at
            // width 5, padded left with '0', gives "00042"; "ab" at width 4, padded right with
            // '.', gives "ab..".
            Assert.Equal("00042", "42".Normalize(5, Helpers.StringExtensions.StringNormalizationPaddingEnum.PadLeft, '0'));
            Assert.Equal("ab..", "ab".Normalize(4, Helpers.StringExtensions.StringNormalizationPaddingEnum.PadRight, '.'));
        }

        /// <summary>
        /// Row and Holder are plain binding targets. Holder starts at SelectionList, so the combo
        /// first shows a value that is not the first item.
        /// </summary>
        public class Row { public string Code { get; set; } }
        public class Holder { public EmployeeSelectionTypeEnum Type { get; set; } = EmployeeSelectionTypeEnum.SelectionList; }

        [Fact]
        public void EnumHelperFillsAndBindsListsAndGridSortsByColumn()
        {
            // GetDescription returns the member's description text, and GetNamesAndValues yields
            // the member names with Range first.
            Assert.Equal("Selection List", EmployeeSelectionTypeEnum.SelectionList.GetDescription());
            Assert.Equal(new[] { "Range", "SelectionList" }, EnumHelper.GetNamesAndValues(typeof(EmployeeSelectionTypeEnum)).Select(n => n.Name));

            using (var form = new Form())
            {
                var combo = new ComboBox();
                var grid = new DataGridView();
                form.Controls.Add(combo);
                form.Controls.Add(grid);
                var holder = new Holder();
                combo.Bind<EmployeeSelectionTypeEnum>(holder, "Type");
                // The form is shown before the combo is read. The combo then displays the holder's
                // current value by its description.
                form.Show();
                Assert.Equal("Selection List", combo.Text);
                // Choosing index 0 writes Range back into the holder, so the binding works in both
                // directions.
                combo.SelectedIndex = 0;
                Assert.Equal(EmployeeSelectionTypeEnum.Range, holder.Type);

                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Code", DataPropertyName = "Code" });
                grid.Bind(new List<Row> { new Row { Code = "B" }, new Row { Code = "A" }, new Row { Code = "C" } });
                // The first sort on a column is ascending and sets the header's sort glyph. A
                // second call on the same column reverses the order, so C comes first.
                grid.SortByColumn<Row>(0);
                Assert.Equal("A", grid.Rows[0].Cells[0].Value);
                Assert.Equal(SortOrder.Ascending, grid.Columns[0].HeaderCell.SortGlyphDirection);
                grid.SortByColumn<Row>(0);
                Assert.Equal("C", grid.Rows[0].Cells[0].Value);
                // Asking the sort order of an unknown column name throws ArgumentException.
                Assert.Throws<ArgumentException>(() => grid.GetSortOrder("Missing"));
            }
        }

        [Fact]
        public void FieldMappingsIndexFromTitleRow()
        {
            var fields = new FieldMappings
            {
                new FieldMapping { Name = "Employee", Title = "Employee No" },
                new FieldMapping { Name = "Hours", Title = "Hours" },
                new FieldMapping { Name = "Rate", Title = "Rate" },
            };
            // The title row puts Hours at 0, Employee No at 1 and an unmapped Other at 2. Rate has
            // no title in it, so it stays uninitialized.
            fields.InitFromTitleArray(new[] { "Hours", "Employee No", "Other" });

            Assert.Equal(1, fields.FieldByName("Employee").Index);
            Assert.Equal(0, fields.FieldByTitle("Hours").Index);
            Assert.Equal(new[] { "Rate" }, fields.UninitializedFields.Select(f => f.Name));
            Assert.False(fields.AllInitialized);
            // An unknown field name throws exactly Exception, because Assert.Throws does not
            // accept a subclass.
            Assert.Throws<Exception>(() => fields.FieldByName("Unknown"));
            // ResetIndexes clears every index, so all three fields count as uninitialized again.
            fields.ResetIndexes();
            Assert.Equal(3, fields.UninitializedFields.Count);
        }

        [Fact]
        public void GeneralCollectionToStringAndRandomString()
        {
            // Each item is wrapped in the prefix and suffix before joining. An empty collection
            // yields null, not an empty string.
            Assert.Equal("[a], [b]", General.CollectionToString(new[] { "a", "b" }, ", ", "[", "]"));
            Assert.Null(General.CollectionToString(new string[0], ", "));
            // Twenty characters drawn from "AB" give a string of length 20 made only of those
            // letters. An empty alphabet throws.
            var random = General.RandomString("AB", 20);
            Assert.Equal(20, random.Length);
            Assert.True(random.All(c => c == 'A' || c == 'B'));
            Assert.Throws<Exception>(() => General.RandomString("", 5));
        }

        /// <summary>
        /// Builds a licence from the two components and returns its activation code, so tests can
        /// compare codes for different licensees.
        /// </summary>
        static string Code(string licensedTo)
        {
            var license = new License();
            license.Components.Add(new LicenseComponent("LicensedTo", licensedTo));
            license.Components.Add(new LicenseComponent("ExpirationDate", "20270101"));
            return license.GetActivationCode();
        }

        [Fact]
        public void ActivationCodeFollowsTheComponents()
        {
            // Surrounding spaces in a component value leave the code unchanged, while a different
            // licensee changes it. The code is always 40 upper-case hex characters.
            Assert.Equal(Code("Company A"), Code(" Company A "));
            Assert.NotEqual(Code("Company A"), Code("Company B"));
            Assert.Matches("^[0-9A-F]{40}$", Code("Company A"));
        }
    }
}
