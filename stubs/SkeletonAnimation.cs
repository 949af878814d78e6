// Stand-in for Spine's runtime: the skeleton component, with no animation.
namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour { }
}
