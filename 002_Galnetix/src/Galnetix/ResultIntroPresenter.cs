/*
 * Lists nine result intro prefab names in a PresenterPrefab attribute on an empty presenter that
 * adds nothing to StateAnimatorPresenterBase.
 */
using MVP;
using UnityEngine;

namespace Galnetix
{
    [PresenterPrefab(
        "LadderWinningPresenter", "LadderLosingPresenter", "LadderDrawingPresenter",
        "LadderRanking1Presenter", "LadderRanking2Presenter", "LadderRanking3Presenter", "LadderRanking4Presenter",
        "StoryClearPresenter", "StoryFailPresenter")]
    public class ResultIntroPresenter : StateAnimatorPresenterBase<LadderResultScene>
    {
    }
}
