namespace MTOutputFennoVel_BrimeNex
{
    /// <summary>
    /// Typed DataSet of the scale database's ET and PLU tables (see MTOutput.ScaleDataSet).
    /// </summary>
    internal class FennoVelDataSet : MTOutput.ScaleDataSet
    {
    }
}
