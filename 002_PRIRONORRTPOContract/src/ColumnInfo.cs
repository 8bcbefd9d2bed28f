/*
 * Holds one grid column's name and its read-only and visibility flags; a new one is unnamed,
 * hidden and read-only.
 */
namespace PRIRONOR.RTPO.Contract
{
    public class ColumnInfo
    {
        public ColumnInfo()
        {
            this.Name = string.Empty;
            this.Visible = false;
            this.ReadOnly = true;
        }

        public string Name { get; set; }

        public bool ReadOnly { get; set; }

        public bool Visible { get; set; }
    }
}
