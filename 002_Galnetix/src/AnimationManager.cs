using System.Collections.Generic;
using MVP;
using SmoothMoves;

/// <summary>
/// Keeps the bone animations of the character parts in play; a part's animation is taken out
/// before the part is destroyed.
/// </summary>
public class AnimationManager : MonoSingleton<AnimationManager>
{
    private readonly HashSet<BoneAnimation> _boneAnimations = new HashSet<BoneAnimation>();

    public void RemoveBoneAnimation(BoneAnimation boneAnimation)
    {
        _boneAnimations.Remove(boneAnimation);
    }
}
