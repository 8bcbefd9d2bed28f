/*
 * Contract for importing a trace file from a path, returning whether it succeeded.
 */
namespace PRIRONOR.RTPO.Contract
{
    public interface ITraceAdapter
    {
        bool ImportTraceInfo(string strTraceFilePath);
    }
}
