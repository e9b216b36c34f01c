/*
 * Shows quest progress as "count / max", with the max in yellow, and animates the count when it
 * changes. Change_Count compares the last shown count with ManagerGame's current one. On a
 * difference it runs two 0.2-second tweens in sequence. First, the old number grows from 100% to
 * 200% size while fading out. Then Refresh writes the new count, and the number shrinks back to
 * 100% while fading in. When the second tween completes, ManagerGame.Set_Quest_Complete is called.
 * Both tweens are timed with Time.realtimeSinceStartup, so time scale does not slow them.
 */
using UnityEngine;
using TMPro;
using UniRx;

namespace GalvaTor
{
    public class Information_Quest_ValueCount : Base_MonoBehaviour
    {
        private float m_Size_Font;

        /// <summary>
        /// Last count written by Refresh. The animation keeps drawing this value, and Change_Count
        /// compares against it.
        /// </summary>
        private int m_Count_Old;

        #region

        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 47f, 16f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 105, 45);

            m_Size_Font = 100;

            m_Count_Old = 0;

            Refresh();
        }

        public override void Refresh()
        {
            // m_Count_Old is assigned inside the argument list, so every Refresh both shows and
            // remembers the current count.
            m_TextMeshProUGUI.text = string.Format("<size={0}%>{1} / <{2}>{3}</color>",
                                                        m_Size_Font,
                                                        m_Count_Old = ManagerGame.m_Instance.Get_Quest_CountAll(),
                                                        Util.m_Instance.RGBA2HexColor(Color.yellow),
                                                        ManagerGame.m_Instance.Get_Quest_CountMaxAll());
        }

        public void Change_Count()
        {
            // An unchanged count returns early, so Set_Quest_Complete is reached through this path
            // only after a change.
            if (m_Count_Old == ManagerGame.m_Instance.Get_Quest_CountAll())
            {
                return;
            }

            Change_Count_Animation_Action1();
        }

        public void Change_Count_Animation_Action1()
        {
            float tmpBegin = Time.realtimeSinceStartup;
            float tmpEnd = tmpBegin + .2f;

            float currentSize;
            float beginSize;
            float endSize = 200f;

            float currentAlpha;
            float beginAlpha;
            float endAlpha = 0f;

            currentSize = beginSize = 100f;
            currentAlpha = beginAlpha = 1f;

            Observable.EveryUpdate()
            .TakeWhile(_ => Time.realtimeSinceStartup <= tmpEnd)
            .Subscribe(_ =>
                {
                    float tmpCurrentTime = Time.realtimeSinceStartup;

                    // Normalised progress from 0 to 1 over the 0.2 s window. TakeWhile ends the
                    // stream on the first frame past tmpEnd, which triggers the completion
                    // handler.
                    float tmpT = (tmpCurrentTime - tmpBegin) / (tmpEnd - tmpBegin);

                    // With start 0, change 1 and duration 1, this is a quartic ease-in, that is,
                    // tmpT to the fourth power.
                    float tmpEaseValue = GoEaseQuartic.EaseIn(tmpT, 0, 1, 1);

                    // Blends linearly from begin to end by the eased value. At tmpT = 0.5 the ease
                    // is 0.0625, giving size 100 + 100 × 0.0625 = 106.25 and alpha 1 - 0.0625 =
                    // 0.9375.
                    currentSize = (endSize - beginSize) *
                                    tmpEaseValue +
                                    beginSize;

                    currentAlpha = (endAlpha - beginAlpha) *
                                    tmpEaseValue +
                                    beginAlpha;

                    Change_Count_Animation_Update(currentSize, new Color(1, 1, 1, currentAlpha));
                },
                ex =>
                {

                },
                () =>
                {
                    // The last frame may stop short of the target, so the end values are applied
                    // exactly before moving on.
                    currentSize = 200f;
                    currentAlpha = 0f;

                    Change_Count_Animation_Update(currentSize, new Color(1, 1, 1, 0));

                    // The count is swapped while the number is fully transparent; the second tween
                    // then brings the new number in.
                    Refresh();

                    Change_Count_Animation_Action2();
                });
        }

        /// <summary>
        /// Mirrors Action1: size goes from 200 to 100 and alpha from 0 to 1, with the same easing
        /// and duration, on the number Refresh just stored.
        /// </summary>
        public void Change_Count_Animation_Action2()
        {
            float tmpBegin = Time.realtimeSinceStartup;
            float tmpEnd = tmpBegin + .2f;

            float currentSize;
            float beginSize;
            float endSize = 100;

            float currentAlpha;
            float beginAlpha;
            float endAlpha = 1f;

            currentSize = beginSize = 200f;
            currentAlpha = beginAlpha = 0f;

            Observable.EveryUpdate()
            .TakeWhile(_ => Time.realtimeSinceStartup <= tmpEnd)
            .Subscribe(_ =>
                {
                    float tmpCurrentTime = Time.realtimeSinceStartup;

                    float tmpT = (tmpCurrentTime - tmpBegin) / (tmpEnd - tmpBegin);

                    float tmpEaseValue = GoEaseQuartic.EaseIn(tmpT, 0, 1, 1);

                    currentSize = (endSize - beginSize) *
                                    tmpEaseValue +
                                    beginSize;

                    currentAlpha = (endAlpha - beginAlpha) *
                                    tmpEaseValue +
                                    beginAlpha;

                    Change_Count_Animation_Update(currentSize, new Color(1, 1, 1, currentAlpha));
                },
                ex =>
                {
                },
                () =>
                {
                    currentSize = 100f;
                    currentAlpha = 1f;

                    Change_Count_Animation_Update(currentSize, new Color(1, 1, 1, currentAlpha));

                    // Runs once per animated change, after the new number has fully appeared.
                    ManagerGame.m_Instance.Set_Quest_Complete();
                });
        }

        /// <summary>
        /// Calls Set_Quest_Complete directly; the tween argument is ignored.
        /// </summary>
        public void Change_Count_Animation_Action3(AbstractGoTween o = null)
        {
            ManagerGame.m_Instance.Set_Quest_Complete();
        }

        /// <summary>
        /// Only the count carries the animated size and colour; the separator and the yellow max
        /// stay at normal size.
        /// </summary>
        public void Change_Count_Animation_Update(float fontSize, Color color)
        {
            m_TextMeshProUGUI.text = string.Format("<size={0}%><{1}>{2}</color></size> / <{3}>{4}</color>",
                                                        fontSize,
                                                        Util.m_Instance.RGBA2HexColor(color),
                                                        m_Count_Old,
                                                        Util.m_Instance.RGBA2HexColor(Color.yellow),
                                                        ManagerGame.m_Instance.Get_Quest_CountMaxAll());
        }

        #endregion
    }
}
