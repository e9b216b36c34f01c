/*
 * Choices for cloning and moving transforms; only the clone set has KeepOriginal.
 */
namespace Unity.Linq
{
    public enum TransformCloneType
    {
        KeepOriginal,
        FollowParent,
        Origin,
        DoNothing,
    }

    public enum TransformMoveType
    {
        FollowParent,
        Origin,
        DoNothing,
    }
}
