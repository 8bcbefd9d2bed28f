/*
 * Contract for importing a PLU trace file, reporting success as a bool.
 */
namespace PRIRONOR.RTPO.Contract
{
    public interface IPLUTraceAdapter
    {
        bool ImportPLUTraceInfo(string strTraceFilePath);
    }
}
