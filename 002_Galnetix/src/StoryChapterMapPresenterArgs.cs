using UnityEngine;
using UniRx;
using MVP;


/// <summary>
/// Arguments for stage chapter map presenter
/// Used for indicating which stage to focus, for the next time entering the map
/// </summary>
public class StoryChapterMapPresenterArgs : PresenterArgs
{
    /// <summary>
    /// A stage id and not an index; the map turns it into a stage number and focuses pin number -
    /// 1.
    /// </summary>
    public StoryChapterMapPresenterArgs(int focus_stage_id)
    {
        FocusStageId = focus_stage_id;
    }

    public int FocusStageId { get; private set; }
}
