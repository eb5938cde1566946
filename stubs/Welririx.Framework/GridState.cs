// Stands in for the Welririx framework (Welririx.UI.Web.Controls.GridState), which can't be had:
// a grid's rows and what the last post did to them.
using System.Collections.Generic;
using System.Data;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    public class GridState
    {
        public GridState()
        {
            Rows = new List<GridRow>();
            Refresh(false);
        }

        public List<GridRow> Rows { get; private set; }
        public GridRow NewRow { get; internal set; }
        public List<GridRow> SelectedRows { get; private set; }
        public List<object> DeletedKeys { get; private set; }
        public List<GridRow> AddedRows { get; private set; }
        public List<GridRow> UpdatedRows { get; private set; }
        internal bool RefreshPending { get; private set; }

        public object SelectedKey => SelectedRows.Count > 0 ? SelectedRows[0].Key : null;

        // The table's rows become the grid's; each cell's internal column ID is the table column's name.
        public Result AddData(DataTable p_tblData)
        {
            Rows.Clear();
            foreach (DataRow l_objDataRow in p_tblData.Rows)
            {
                GridRow l_objRow = new GridRow();
                foreach (DataColumn l_objColumn in p_tblData.Columns)
                {
                    l_objRow.Cells.Add(new GridCell(l_objColumn.ColumnName, l_objColumn.ColumnName, l_objDataRow[l_objColumn]));
                }
                Rows.Add(l_objRow);
            }
            return Refresh(false);
        }

        // Forgets the last post's changes; with p_bReload the grid is filled again from its component.
        public Result Refresh(bool p_bReload)
        {
            SelectedRows = new List<GridRow>();
            DeletedKeys = new List<object>();
            AddedRows = new List<GridRow>();
            UpdatedRows = new List<GridRow>();
            RefreshPending = p_bReload;
            if (p_bReload)
            {
                NewRow = null;
            }
            return Result.Success;
        }

        internal Result SetCell(string p_strColumnID, string p_strRow, object p_objValue)
        {
            GridRow l_objRow = p_strRow == "new" ? NewRow : Rows[Converter.CastToInt(p_strRow)];
            GridCell l_objCell = l_objRow == null ? null : l_objRow.Cells[p_strColumnID];
            if (l_objCell == null)
            {
                return new Result(this, 1L, ResultSeverity.Error, "No cell " + p_strColumnID + " in row " + p_strRow + ".");
            }
            l_objCell.Value = p_objValue;
            return Result.Success;
        }

        public class GridRow
        {
            public GridRow()
            {
                Cells = new GridCellCollection();
            }

            public GridCellCollection Cells { get; private set; }

            public object Key => Cells.Count > 0 ? Cells[0].Value : null;
        }//GridRow

        public class GridCell
        {
            public GridCell(string p_strColumnID, string p_strInternalColumnID, object p_objValue)
            {
                ColumnID = p_strColumnID;
                InternalColumnID = p_strInternalColumnID;
                Value = p_objValue;
            }

            public string ColumnID { get; private set; }
            public string InternalColumnID { get; private set; }
            public object Value { get; set; }
        }//GridCell

        public class GridCellCollection : List<GridCell>
        {
            public GridCell this[string p_strColumnID] => Find(c => c.ColumnID == p_strColumnID);

            public GridCell GetByInternalColumnID(string p_strID) => Find(c => c.InternalColumnID == p_strID);
        }//GridCellCollection
    }//GridState
}
