// Namespaces of the framework that the game's files import but take nothing from.
namespace Dorrimex.Anim
{
}

namespace Dorrimex.Maths
{
}

namespace Dorrimex.Media
{
}

namespace Dorrimex.Security
{
}

namespace Dorrimex.Extension
{
}

namespace Dorrimex.UI.Tween.Internal
{
}

namespace Dorrimex.UI.AnimePlayer
{
}
