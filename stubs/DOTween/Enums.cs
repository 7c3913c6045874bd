// Stand-in for DOTween: the ease and loop enums and the callback delegate
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset = 0,
        Linear = 1,
        InQuad = 5,
        InOutQuad = 7
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }
}
