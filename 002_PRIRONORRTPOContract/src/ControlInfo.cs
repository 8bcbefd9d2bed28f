/*
 * Describes a trace grid: nine column slots, null until filled, and whether users may add or
 * delete rows.
 */
namespace PRIRONOR.RTPO.Contract
{
    public class ControlInfo
    {
        public ColumnInfo[] Column;

        public ControlInfo()
        {
            this.AllowUserToDeleteRows = false;
            this.AllowUserToAddRows = false;
            this.Column = new ColumnInfo[9];
        }

        public bool AllowUserToAddRows { get; set; }

        public bool AllowUserToDeleteRows { get; set; }
    }
}
