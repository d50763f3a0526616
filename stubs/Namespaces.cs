// Stand-ins for the HUX.Focus and Sellevio libraries. GDPRWindow and Game name these namespaces
// and use nothing from them.
namespace HUX.Focus
{
}

namespace Sellevio
{
}
