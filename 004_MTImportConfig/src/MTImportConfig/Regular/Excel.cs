// DateTimeRegular names the Excel interop namespace but uses nothing from it. Until the Excel
// stand-in (stubs/Excel) brings the namespace, this empty declaration lets the using compile.
namespace Excel
{
}
