// Stand-in for DOTween (DG.Tweening): the game only names the namespace in two using lines.
namespace DG.Tweening
{
}
