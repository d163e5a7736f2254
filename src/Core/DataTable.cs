/*
 * Stores a grid of Cell objects addressed by row and column, with its size fixed by the
 * constructor. Get and Set read and write the array directly, so a slot never passed to Set
 * returns null and any index outside the constructor's bounds throws IndexOutOfRangeException. The
 * constructor records the dimensions twice, in _row/_cols and in Rows/Cols, and later assignments
 * to any of these leave the array's size unchanged.
 */
namespace com.valvotec.kdtable.Core
{
    using System.Collections.Generic;
    using System.Drawing;

    public class DataTable
    {
        private Cell[,] cells;
        public bool IsUpSideDown;
        private List<Cell> listmodifycell = new List<Cell>();
        private bool hasupdownchange;
        public double Scale;
        public int tableIndex;
        public double totalheight;
        public int _row;
        public int _cols;
        public string FileName;
        public bool ShowFileColumn;
        private Cell filecell;
        private string name;

        public DataTable(int r, int c, string name)
        {
            // The private array is assigned only here, so the grid keeps these dimensions for the
            // table's life.
            this.cells = new Cell[r, c];
            this._row = r;
            this._cols = c;
            this.Rows = r;
            this.Cols = c;
            this.name = name;
        }

        /// <summary>
        /// Leaves Name null.
        /// </summary>
        public DataTable(int r, int c) : this(r, c, null)
        {
        }

        public List<Cell> GetHeader()
        {
            List<Cell> list = new List<Cell>();
            return list;
        }

        public Cell Get(int row, int col)
        {
            return this.cells[row, col];
        }

        public int Rows { get; set; }

        public int Cols { get; set; }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public Cell SetContent(PointF point, EntityContent entity)
        {
            return null;
        }

        public void Set(int row, int col, Cell cell)
        {
            this.cells[row, col] = cell;
        }

        public void UpSideDownChange()
        {
        }

        public void UpSideDownUnChange()
        {
        }
    }
}
