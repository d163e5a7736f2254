/*
 * Holds one table cell: its grid row and column, spans, extents, text and formatted content,
 * rotation, alignment code and the entities or block reference it came from. The properties pass
 * straight through to private fields. CloneMe copies layout and text into a new instance of the
 * runtime type, and Content2Text turns a formatted content string into plain text.
 */
namespace com.valvotec.kdtable.Core
{
    using Autodesk.AutoCAD.DatabaseServices;
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public class Cell
    {
        /// <summary>
        /// Spans start at 1, so a new cell covers exactly one grid slot until they are changed.
        /// </summary>
        private int rowSpan = 1;
        private int colSpan = 1;
        private int row;
        private int column;
        private double left;
        private string text;
        private double width;
        private double rotation;
        private bool isVertical;
        private double bottom;
        private double height;
        /// <summary>
        /// Stays null until a caller assigns a list.
        /// </summary>
        private List<EntityContent> obj;
        private BlockReference blockReference;
        /// <summary>
        /// Public field behind Align, so both names read and write the same value.
        /// </summary>
        public int _align;
        public bool IsInit;
        private string content;

        public int RowSpan
        {
            get { return this.rowSpan; }
            set { this.rowSpan = value; }
        }

        public int ColSpan
        {
            get { return this.colSpan; }
            set { this.colSpan = value; }
        }

        public int Row
        {
            get { return this.row; }
            set { this.row = value; }
        }

        public int Column
        {
            get { return this.column; }
            set { this.column = value; }
        }

        public double Left
        {
            get { return this.left; }
            set { this.left = value; }
        }

        public double Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public double Bottom
        {
            get { return this.bottom; }
            set { this.bottom = value; }
        }

        public double Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public string Content
        {
            get { return this.content; }
            set { this.content = value; }
        }

        public int Align
        {
            get { return this._align; }
            set { this._align = value; }
        }

        public bool IsVertical
        {
            get { return this.isVertical; }
            set { this.isVertical = value; }
        }

        public double Rotation
        {
            get { return this.rotation; }
            set { this.rotation = value; }
        }

        public List<EntityContent> Obj
        {
            get { return this.obj; }
            set { this.obj = value; }
        }

        public BlockReference BlockReference
        {
            get { return this.blockReference; }
            set { this.blockReference = value; }
        }

        public Cell CloneMe()
        {
            // Creating the copy from the runtime type gives a derived class a copy of its own
            // type, but that type needs a public parameterless constructor or Activator throws.
            Cell cell = (Cell) Activator.CreateInstance(this.GetType());
            cell.IsInit = this.IsInit;
            cell.ColSpan = this.ColSpan;
            cell.RowSpan = this.RowSpan;
            cell.Row = this.Row;
            cell.Column = this.Column;
            cell.Left = this.Left;
            cell.Bottom = this.Bottom;
            cell.Width = this.Width;
            cell.Height = this.Height;
            cell.Text = this.Text;
            cell.Rotation = this.Rotation;
            // Content, Align, IsVertical, Obj and BlockReference are not copied, so the clone keeps
            // their defaults.
            return cell;
        }

        /// <summary>
        /// Each group of an opening brace, a backslash, zero or more T characters and a semicolon
        /// is replaced by the text up to the first closing brace, and then each backslash-tilde
        /// becomes a space, so "{\T;AB}\~C" becomes "AB\~C" and then "AB C". A null content throws
        /// ArgumentNullException.
        /// </summary>
        public static string Content2Text(string content) => 
            new Regex(@"{\\T*;(?<text>.*?)}").Replace(content, Cell.FormatText).Replace(@"\~", " ");

        /// <summary>
        /// Keeps only the captured text, dropping the braces and prefix of the match.
        /// </summary>
        private static string FormatText(Match the) => 
            the.Groups["text"].Value;

        public void Init()
        {
            // IsInit is carried over by CloneMe.
            this.IsInit = true;
        }
    }
}
