/*
 * Runs the loading screen that covers the UI while something loads. Before it is deployed,
 * StartLoading picks one of three background and character looks and a random tip, then places the
 * tip's icon and backing around the measured text width. While loading, callers feed progress
 * through Report, which drives the slider and its percent label. Closing resets the gauge to zero.
 * On the frame after the layout closes, unused assets are unloaded and a generation 0 garbage
 * collection is forced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MVP;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
    [PresenterPrefab("BannerLoaderPresenter1", "BannerLoaderPresenter2")]
    public class BannerLoaderPresenter : MonoPresenter, IProgress<float>, ILayoutBeforeDeployHandler, ILayoutCloseHandler
    {
        [TransformPath("LoadingBack/LoadingGaugeBack/LoadingGauge")]
        public Slider gauge;

        [TransformPath("LoadingBack/Back1/Back")]
        public Image img_Background;

        [TransformPath("LoadingBack/Back1/LoadingBackL")]
        public Image img_Background_L;

        [TransformPath("LoadingBack/Back1/LoadingBackL2")]
        public Image img_Background_L2;

        [TransformPath("LoadingBack/Back1/Chracter")]
        public Image img_Character;

        [TransformPath("LoadingBack/LoadingGaugeBack/TextMeshPro Text")]
        public TMPro.TextMeshProUGUI guageText;

        [TransformPath("LoadingBack/LoadingTip/LoadginTipText")]
        public Text text_Tip;

        [TransformPath("LoadingBack/LoadingTip/LoadingTipIcon")]
        public Image tran_TipIcon;

        [TransformPath("LoadingBack/LoadingTip/LoadingTipBack")]
        public Image img_Tip_Background;

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so imgIndex is 0, 1 or 2 and tipIndex
        /// runs from 1 to the tip count, which means tips are looked up starting at 1. With an
        /// empty tip table both bounds are 1, and Range returns 1.
        /// </summary>
        public IEnumerator StartLoading()
        {
            //로딩창 이미지.
            var imgIndex = UnityEngine.Random.Range(0,3);
            //로딩 설명.
            var tipIndex = UnityEngine.Random.Range(1, Models.LoadingTipsMaster.Count + 1);
            SetLoading(imgIndex);
            yield return MainThreadDispatcher.StartCoroutine(SetTip(tipIndex));
        }

        #region ProgressBar
        /// <summary>
        /// The slider gets the factor clamped to 0..1, while the label shows the factor times 100
        /// rounded up: 0.421 gives 42.1, shown as "43%".
        /// </summary>
        public void Report(float factor)
        {
            gauge.value = Mathf.Clamp01(factor);
            guageText.text = string.Format("{0}%", Mathf.CeilToInt(factor * 100));
        }

        public float GetValue()
        {
            return gauge.value;
        }
        #endregion

        #region Async
        /// <summary>
        /// Fetches an instance through UIManager on the modal window layer; the observable yields
        /// the presenter for callers to report progress into.
        /// </summary>
        public static IObservable<BannerLoaderPresenter> LoadAnyBannerLoader()
        {
            return MonoSingleton<UIManager>.Instance.GetAsync<BannerLoaderPresenter>(
                UIManager.UILayer.MODAL_WINDOW
            );
        }
        #endregion


        public void OnLayoutClose()
        {
            // The cleanup is scheduled with NextFrame, so it runs one frame after the close
            // callback rather than inside it.
            Observable.NextFrame().Subscribe(_ =>
            {
                float start = Time.realtimeSinceStartup;
                Resources.UnloadUnusedAssets();
                System.GC.Collect(0, System.GCCollectionMode.Forced);
            });
        }

        public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
            // The gauge is reset only after the base close coroutine finishes, so the next time
            // this screen is shown it starts from 0%.
            Report(0);
        }

        public IEnumerator OnLayoutBeforeDeploy()
        {
            // A new look and tip are chosen every time the layout is deployed.
            yield return MainThreadDispatcher.StartCoroutine(StartLoading());
        }

        #region 로딩스크린 실시간 교체.
        /// <summary>
        /// Maps the look index to three background colors, a character sprite, and the character's
        /// size and anchored position. The default branch repeats case 0, so any index outside 0..2
        /// gets that look.
        /// </summary>
        private void SetLoading(int _loadinType)
        {
            Color color1;
            Color color2;
            Color color3;
            Sprite sprite;
            switch (_loadinType)
            {
                case 0:
                    color1 = GalvaTor.Util.m_Instance.HexColor2RGBA("33BAE7FF");
                    color2 = GalvaTor.Util.m_Instance.HexColor2RGBA("0041ACFF");
                    color3 = GalvaTor.Util.m_Instance.HexColor2RGBA("005CC3FF");
                    sprite = GalvaTor.Util.m_Instance.Get_Sprite("MPrefab/UI/Loading/LoadingBack/Raw/c3");
                    img_Character.GetComponent<RectTransform>().sizeDelta = new Vector2(278, 280);
                    img_Character.GetComponent<RectTransform>().anchoredPosition = new Vector2(-70, 0);
                    break;
                case 1:
                    color1 = GalvaTor.Util.m_Instance.HexColor2RGBA("FA1FFFFF");
                    color2 = GalvaTor.Util.m_Instance.HexColor2RGBA("1C0032FF");
                    color3 = GalvaTor.Util.m_Instance.HexColor2RGBA("A23AFFFF");
                    sprite = GalvaTor.Util.m_Instance.Get_Sprite("MPrefab/UI/Loading/LoadingBack/Raw/c2");
                    img_Character.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 273);
                    img_Character.GetComponent<RectTransform>().anchoredPosition = new Vector2(-70, -9);
                    break;
                case 2:
                    color1 = GalvaTor.Util.m_Instance.HexColor2RGBA("C4FF1FFF");
                    color2 = GalvaTor.Util.m_Instance.HexColor2RGBA("00321BFF");
                    color3 = GalvaTor.Util.m_Instance.HexColor2RGBA("00D312FF");
                    sprite = GalvaTor.Util.m_Instance.Get_Sprite("MPrefab/UI/Loading/LoadingBack/Raw/c1");
                    img_Character.GetComponent<RectTransform>().sizeDelta = new Vector2(251, 268);
                    img_Character.GetComponent<RectTransform>().anchoredPosition = new Vector2(-46, -6);
                    break;
                default:
                    color1 = GalvaTor.Util.m_Instance.HexColor2RGBA("33BAE7FF");
                    color2 = GalvaTor.Util.m_Instance.HexColor2RGBA("0041ACFF");
                    color3 = GalvaTor.Util.m_Instance.HexColor2RGBA("005CC3FF");
                    sprite = GalvaTor.Util.m_Instance.Get_Sprite("MPrefab/UI/Loading/LoadingBack/Raw/c3");
                    img_Character.GetComponent<RectTransform>().sizeDelta = new Vector2(278, 280);
                    img_Character.GetComponent<RectTransform>().anchoredPosition = new Vector2(-70, 0);

                    break;
            }

            img_Background.color = color1;
            img_Background_L.color = color2;
            img_Background_L2.color = color3;
            img_Character.sprite = sprite;

        }
        #endregion

        #region 팁 세팅
        private IEnumerator SetTip(int tipIndex)
        {
            text_Tip.text = LoadingTipMasterController.Get(Models.LoadingTipsMaster, tipIndex).description;

            // The widths below are measured one frame after the new tip text is assigned.
            yield return null;

            //텍스트에 자식 오브젝트가 들어가면서 텍스트 크기가 늘어나는게 해결이 안됨.
            //사이즈를 뽑아서 자식 오브젝트 위치를 찾아주는 방식으로함.
            float iconWidth = tran_TipIcon.preferredWidth;
            float textWidth = text_Tip.preferredWidth;

            // Worked example: a text width of 200 and an icon width of 30 put the icon at x =
            // -(100 + 19.8) = -119.8, left of the text's centre. The backing shifts to x = -9.9
            // and is sized 230 by 39 to cover both.
            tran_TipIcon.transform.localPosition = new Vector3(-(textWidth * 0.5f + (iconWidth * 0.66f)), 0, 0);
            img_Tip_Background.transform.localPosition = new Vector3(-(iconWidth * 0.33f), 0, 0);
            img_Tip_Background.rectTransform.sizeDelta = new Vector2(textWidth + iconWidth, 39f);
        }
        #endregion

    }
}
