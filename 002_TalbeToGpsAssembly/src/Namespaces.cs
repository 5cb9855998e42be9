// GpsReader names these namespaces in using lines; it uses nothing from them.
namespace Core.Geometry
{
}

namespace TalbeTo.Data
{
}

namespace TalbeTo.Forms
{
}
