/*
 * Extension methods for WinForms controls: pausing and resuming window painting, filling list
 * controls from enum types, adding two-way bindings that write back on every property change, and
 * DataGridView helpers. The enum fillers take their items from
 * EnumHelper.GetDescriptionsAndValues, so an item's display text is its Description attribute when
 * one is present. SortByColumn ties the grid helpers together: it finds the grid's List<T>, flips
 * the header glyph through GetSortOrder, sorts by reflection and rebinds through Bind.
 * SuspendDrawing must be paired with a later ResumeDrawing, or the control stays unpainted.
 */
using System.Windows.Forms;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Drawing;

namespace Helpers
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Window message that switches painting on or off: wParam false stops repainting and true
        /// resumes it.
        /// </summary>
        private const Int32 WM_SETREDRAW = 0x0b;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        public static void SuspendDrawing(this Control parent)
        {
            // Painting stays off from here until ResumeDrawing sends the same message with true.
            SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        public static void ResumeDrawing(this Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            // Without this refresh, changes made while painting was off would not appear until
            // something else invalidates the control.
            parent.Refresh();
        }

        //---------------------------------------------------------------
        public static void InitFromEnum(this ListControl list, Type enumType)
        {
            // The member names set on the next two lines must match the properties of the items in
            // this list.
            list.DataSource = enumType.GetDescriptionsAndValues();
            list.ValueMember = "Value";
            list.DisplayMember = "Name";
        }

        //---------------------------------------------------------------
        public static void InitFromEnumAndBind(this ListControl list, Type enumType, object dataSource, string dataMember)
        {
            InitFromEnum(list, enumType);
            // The list must already hold the enum items, which the line above ensures, so that
            // SelectedValue maps to an enum value that is written to dataMember as soon as the
            // selection changes.
            list.DataBindings.Add("SelectedValue", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
        }

        //---------------------------------------------------------------
        public static void Bind(this TextBox tb, object dataSource, string dataMember)
        {
            tb.DataBindings.Add("Text", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
        }

        public static void Bind(this CheckBox cb, object dataSource, string dataMember)
        {
            cb.DataBindings.Add("Checked", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
        }

        //---------------------------------------------------------------
        public static void Bind(this DataGridView dgv, object dataSource, string dataMember = null)
        {
            // Each call makes a new BindingSource, and with AutoGenerateColumns off the grid shows
            // only columns that already exist with a matching DataPropertyName.
            BindingSource bs = new BindingSource();
            bs.DataSource = dataSource;
            // With a null or empty dataMember the binding points at the source object itself.
            if (!string.IsNullOrEmpty(dataMember))
                bs.DataMember = dataMember;

            dgv.AutoGenerateColumns = false;
            dgv.DataSource = bs;
        }

        //---------------------------------------------------------------
        public static void SetColumnValue(this DataGridView dgv, string columnName, object value)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                row.Cells[columnName].Value = value;
            }
        }

        //---------------------------------------------------------------
        public static SortOrder GetSortOrder(this DataGridView dgv, int columnIndex)
        {
            // The header glyph is both the stored state and the result, and this call changes it.
            // Example: an unsorted column returns Ascending on the first call, Descending on the
            // second and Ascending again on the third.
            if ((dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection == SortOrder.None) ||
                (dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending))
            {
                dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                return SortOrder.Ascending;
            }
            else
            {
                dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                return SortOrder.Descending;
            }
        }

        //---------------------------------------------------------------
        public static SortOrder GetSortOrder(this DataGridView dgv, string columnName)
        {
            // A lookup by name returns null for an unknown column, so the explicit exception gives
            // a clearer message.
            var col = dgv.Columns[columnName];
            if (col == null)
                throw new ArgumentException($"Column [{columnName}] does not exist.", nameof(columnName));

            return GetSortOrder(dgv, col.Index);
        }

        //---------------------------------------------------------------
        public static void SortByColumn<TDataSourceListType>(this DataGridView dgv, int columnIndex)
        {
            // Step 1: get the data source
            List<TDataSourceListType> dataSource;
            // Only an exact List<T> matches, either set directly or inside a BindingSource. A
            // subclass or any other list type raises the ArgumentException.
            if (dgv.DataSource.GetType() == typeof(List<TDataSourceListType>))
            {
                dataSource = (List<TDataSourceListType>)dgv.DataSource;
            }
            else if (dgv.DataSource.GetType() == typeof(BindingSource))
            {
                BindingSource bs = (BindingSource)dgv.DataSource;
                if (bs.DataSource.GetType() == typeof(List<TDataSourceListType>))
                {
                    dataSource = (List<TDataSourceListType>)bs.DataSource;
                }
                else
                {
                    throw new ArgumentException(string.Format("Unable to find a data source of type {0}.", typeof(List<TDataSourceListType>)));
                }
            }
            else
            {
                throw new ArgumentException(string.Format("Unable to find a data source of type {0}.", typeof(List<TDataSourceListType>)));
            }

            // Step 2: get the property name
            string propertyName = dgv.Columns[columnIndex].DataPropertyName;            
            // This call flips the glyph, so it must run exactly once per sort.
            SortOrder sortOrder = GetSortOrder(dgv, columnIndex);

            //Step 3: sort
            PropertyInfo pi = typeof(TDataSourceListType).GetProperty(propertyName);
            if (pi == null)
                throw new InvalidOperationException($"The data source does not contain property '{propertyName}'");

            if (sortOrder == SortOrder.Ascending)
            {
                // OrderBy builds a new list, so the original list is left in its old order and the
                // grid is rebound to the sorted copy.
                dataSource = dataSource.OrderBy(x => pi.GetValue(x, null)).ToList();
            }
            else
            {
                dataSource = dataSource.OrderByDescending(x => pi.GetValue(x, null)).ToList();
            }

            // Rebinding can clear the header glyph, which is why the next line sets it again after
            // the rebind.
            dgv.Bind(dataSource);
            dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection = sortOrder;
        }

        //---------------------------------------------------------------
        public static void Bind(this ListControl list, object dataSource, string dataMember)
        {
            list.DataBindings.Add("Text", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
        }

        //---------------------------------------------------------------
        public static void Bind<T>(this ListControl list, object dataSource, string dataMember) where T : struct
        {
            // Does the same work as InitFromEnumAndBind, with the enum type given as T.
            list.DataSource     = EnumHelper.GetDescriptionsAndValues(typeof(T));
            list.DisplayMember  = "Name";
            list.ValueMember    = "Value";

            list.DataBindings.Add("SelectedValue", dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
        }

        //---------------------------------------------------------------
        public static void ScaleControl(this DataGridView dgv, SizeF factor)
        {
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                // Math.Round rounds halves to even. Example: a width of 75 scaled by 1.5 gives
                // 112.5, which becomes 112.
                col.Width = (int)Math.Round(col.Width * factor.Width);
            }

            // Only rows created from the template afterwards get the new height; rows already in
            // the grid keep theirs.
            dgv.RowTemplate.Height = (int)Math.Round(dgv.RowTemplate.Height * factor.Height);
        }
    }
}
