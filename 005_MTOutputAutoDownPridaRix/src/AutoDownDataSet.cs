namespace MTOutputAutoDown_PridaRix
{
    /// <summary>
    /// Typed DataSet of the scale database's ET and PLU tables (see MTOutput.ScaleDataSet).
    /// </summary>
    internal class AutoDownDataSet : MTOutput.ScaleDataSet
    {
    }
}
