// Three converters import this namespace and use nothing of it.
namespace gvCapDllW
{
}
