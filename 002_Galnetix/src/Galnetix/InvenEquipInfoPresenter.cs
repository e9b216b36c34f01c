/*
 * Drives a collapsible panel that shows the displayed character's attack, HP, bubble, speed and
 * range, plus a merged list of skills from equipped items. On open it localizes labels, takes the
 * character from the CharacterStandPresenter on the ground or modal layer, and subscribes to
 * attack and HP streams. Those streams keep the base, item and skill parts in fields and print
 * their sum. Equipment changes rerun SliderRefresh and SkillListRefresh, but only while isReady is
 * true, which is set after the first refresh on open and cleared on close. Check repeats the
 * lookup and both refreshes on demand.
 */
using MVP;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Collections;
using System.Collections.Generic;
using ixtaro;
using UniRx.Triggers;

namespace Galnetix
{
    public class InvenEquipInfoPresenter : UIPresenter
    {
        private const int GRAPH_NORMAL = 24;  
        private const int GRAPH_CAPACITY = 8; 
         
        [TransformPath("Open/Top/Label")]
        public TextMeshProUGUI openLabel;

        [TransformPath("Close/Label")]
        public TextMeshProUGUI closeLabel;

        [TransformPath(".")]
        public UIToggle toggle;

        [TransformPath("Open/Top/Information/Attack/Label")]
        public TextMeshProUGUI attackLabel;

        [TransformPath("Open/Top/Information/Bubble/Label")]
        public TextMeshProUGUI bubbleLabel;

        [TransformPath("Open/Top/Information/Speed/Label")]
        public TextMeshProUGUI speedLabel;

        [TransformPath("Open/Top/Information/Hp/Label")]
        public TextMeshProUGUI hpLabel;

        [TransformPath("Open/Top/Information/Power/Label")]
        public TextMeshProUGUI powerLabel;

        [TransformPath("Open/Top/Information/Attack/ValueLabel")]
        public TextMeshProUGUI attackValueLabel;

        [TransformPath("Open/Top/Information/Hp/ValueLabel")]
        public TextMeshProUGUI hpValueLabel;

        [TransformPath("Open/Top/Information/Bubble/Slider/MaxSlider")]
        public Slider bubbleMaxSlider;

        [TransformPath("Open/Top/Information/Bubble/Slider/AddSlider")]
        public Slider bubbleAddSlider;

        [TransformPath("Open/Top/Information/Bubble/Slider/CurrentSlider")]
        public Slider bubbleCurrentSlider;

        [TransformPath("Open/Top/Information/Speed/Slider/MaxSlider")]
        public Slider speedMaxSlider;

        [TransformPath("Open/Top/Information/Speed/Slider/AddSlider")]
        public Slider speedAddSlider;

        [TransformPath("Open/Top/Information/Speed/Slider/CurrentSlider")]
        public Slider speedCurrentSlider;

        [TransformPath("Open/Top/Information/Power/Slider/MaxSlider")]
        public Slider powerMaxSlider;

        [TransformPath("Open/Top/Information/Power/Slider/AddSlider")]
        public Slider powerAddSlider;

        [TransformPath("Open/Top/Information/Power/Slider/CurrentSlider")]
        public Slider powerCurrentSlider;

        [TransformPath("Open/Top/ScrollView/Content")]
        public RectTransform skillContent;

        public GameObject entityPrefab;

        /// <summary>
        /// Skill rows currently on screen, keyed by skill type. SkillListRefresh destroys them all
        /// and rebuilds them on each run.
        /// </summary>
        Dictionary<SkillType, InvenItemSkillEntityPresenter> skillEntityDic = new Dictionary<SkillType, InvenItemSkillEntityPresenter>();

        /// <summary>
        /// The attack label shows the sum of these three. The base comes from ObserveAttack, the
        /// item part from ObservePartsAttack, and the skill part is refetched together with the
        /// item part.
        /// </summary>
        private int attackValue;
        private int attackItemValue;
        private int attackSkillValue;

        /// <summary>
        /// Same split as attack: base from ObserveHp, item part and skill part from the
        /// ObservePartsHp handler, printed as their sum.
        /// </summary>
        private int hpValue;
        private int hpItemValue;
        private int hpSkillValue;

        /// <summary>
        /// Raw values written by SliderRefresh before they are scaled into the sliders. Speed and
        /// power below follow the same pattern.
        /// </summary>
        private int bubbleMinValue;
        private int bubbleMaxValue;
        private int bubbleSkillValue;

        private int speedMinValue;
        private int speedMaxValue;
        private int speedSkillValue;

        private int powerMinValue;
        private int powerMaxValue;
        private int powerSkillValue;

        /// <summary>
        /// Lets the equipment-change handler refresh only between the end of the open setup and the
        /// start of closing.
        /// </summary>
        private bool isReady;

        /// <summary>
        /// Character whose stats are shown. It keeps its earlier value, null if never set, when no
        /// stand presenter is found.
        /// </summary>
        private ReactivePbCharacter _showCharacter;


        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // 翻訳反映
            openLabel.text = I18N.Get("INVENTORY:DETAILSINFOBOX_TITLE_OPEN");
            // The key string is passed exactly as written, so it must match the localization
            // table's entry.
            closeLabel.text = I18N.Get("INVENTORY:DETAILSINFOBOX_TITLE_CLOCE");

            attackLabel.text = I18N.Get("ATTACK");
            bubbleLabel.text = I18N.Get("BUBBLES");
            speedLabel.text = I18N.Get("SPEED");
            hpLabel.text = I18N.Get("LIFE");
            powerLabel.text = I18N.Get("RANGE");

            // The prefab is loaded from Resources only when none was assigned in the inspector.
            if (entityPrefab == null)
            {
                entityPrefab = Resources.Load("InvenItemSkillEntityPresenter") as GameObject;
            }

            // 表示ステータスが表記されているキャラクターを入手
            var currentStandPresenter = MVP.MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND)
                ?? MVP.MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);

            // The ground layer is checked first, and the modal layer only when ground has none.
            if (currentStandPresenter != null)
            {
                _showCharacter = ReactivePbCharacterController.GetByCharacterId(MVP.Singleton<MVP.ModelManager>.Instance.CharacterStatusRecords, currentStandPresenter.showCharacterId.Value);

                // An id not found in the records falls back to the model's active character.
                if (_showCharacter == null)
                    _showCharacter = MVP.Singleton<MVP.ModelManager>.Instance.ActiveCharacter.Value;
            }

            // Each open starts with the panel collapsed. The sound subscription is tied to this
            // layout through DisposeLayoutWith, like the other subscriptions below.
            toggle.isOn = false;
            toggle.OnClickAsObservable().Subscribe(_ =>
            {
                if (toggle.isOn)
                    SoundManager.Instance.PlaySound("ef_001");
                else
                    SoundManager.Instance.PlaySound("ef_002");
            }).DisposeLayoutWith(this);

            // キャラクター
            #region Character
            ReactivePbCharacterController.ObserveAttack(_showCharacter).Subscribe(atk =>
            {
                // Each handler updates only its own part and reprints the sum with the other
                // parts' last values, for example base 100, items 20, skills 5 prints 125. The
                // parts not yet updated hold their earlier values, which start at 0.
                attackValue = atk;
                attackValueLabel.text = string.Format("{0}", attackValue + attackItemValue + attackSkillValue);
            }).DisposeLayoutWith(this);

            ReactivePbCharacterController.ObservePartsAttack(_showCharacter).Subscribe(atk =>
            {
                attackItemValue = atk;
                // The skill part is refetched only when the item attack stream fires, not when the
                // base attack changes.
                attackSkillValue = ReactivePbCharacterController.GetSkillValue(_showCharacter, SkillType.ATTACK);
                attackValueLabel.text = string.Format("{0}", attackValue + attackItemValue + attackSkillValue);
            }).DisposeLayoutWith(this);

            ReactivePbCharacterController.ObserveHp(_showCharacter).Subscribe(hp =>
            {
                hpValue = hp;
                hpValueLabel.text = string.Format("{0}", hpValue + hpItemValue + hpSkillValue);
            }).DisposeLayoutWith(this);

            ReactivePbCharacterController.ObservePartsHp(_showCharacter).Subscribe(hp =>
            {
                hpItemValue = hp;
                // As with attack, the HP skill bonus is refetched only when the item HP stream
                // fires.
                hpSkillValue = ReactivePbCharacterController.GetSkillValue(_showCharacter, SkillType.HP);
                hpValueLabel.text = string.Format("{0}", hpValue + hpItemValue + hpSkillValue);
            }).DisposeLayoutWith(this);

            ReactivePbCharacterController.ObserveEquipmentChanged(_showCharacter).Subscribe(_ =>
            {
                // Emissions while isReady is false, including any during this setup, are skipped.
                // The direct calls below do the first refresh.
                if (isReady)
                {
                    SliderRefresh(_showCharacter);
                    SkillListRefresh(_showCharacter);
                }
            }).DisposeLayoutWith(this);

            SliderRefresh(_showCharacter);
            SkillListRefresh(_showCharacter);
            #endregion

            // Set only after the first refresh, so from here on equipment changes trigger
            // refreshes.
            isReady = true;

            // The base open sequence runs only after all labels, subscriptions and the first
            // refresh are in place.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }

        public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
        {
            // Cleared before the base close runs, so equipment changes during closing no longer
            // rebuild sliders or skill rows.
            isReady = false;

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
        }

        /// <summary>
        /// Repeats the open-time lookup and refreshes sliders and skills for whichever character is
        /// current now. The subscriptions made on open keep observing the character they were
        /// created for. Their handlers read the _showCharacter field, so they use the new character
        /// once it is assigned here.
        /// </summary>
        public void Check()
        {
            var currentStandPresenter = MVP.MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND)
                ?? MVP.MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);

            if (currentStandPresenter != null)
            {
                _showCharacter = ReactivePbCharacterController.GetByCharacterId(MVP.Singleton<MVP.ModelManager>.Instance.CharacterStatusRecords, currentStandPresenter.showCharacterId.Value);

                if (_showCharacter == null)
                    _showCharacter = MVP.Singleton<MVP.ModelManager>.Instance.ActiveCharacter.Value;
            }

            SliderRefresh(_showCharacter);
            SkillListRefresh(_showCharacter);
        }

        /// <summary>
        /// Each stat has three layered sliders: the max value, the current minimum, and the minimum
        /// plus skill bonus. Each is scaled by 1/8, so 4 becomes 0.5. The bonus bar is capped at
        /// the max bar, for example min 5, skill 4 and max 7 gives 9/8, which is cut to 7/8.
        /// </summary>
        private void SliderRefresh(ReactivePbCharacter _char)
        {
            // 最大値を8で勝手に決め打ち
            var graphScale = 0.125f;

            #region Bubble
            bubbleMinValue = ReactivePbCharacterController.GetMinBubble(_char);
            bubbleSkillValue = ReactivePbCharacterController.GetSkillValue(_char, SkillType.BUBBLE);
            bubbleMaxValue = ReactivePbCharacterController.GetMaxBubble(_char);

            // The max slider is written before the bonus slider because the cap below compares
            // against it.
            bubbleMaxSlider.value = bubbleMaxValue * graphScale;
            bubbleCurrentSlider.value = bubbleMinValue * graphScale;
            bubbleAddSlider.value = (bubbleMinValue + bubbleSkillValue) * graphScale;

            // The cap keeps the bonus bar from reaching past the max bar.
            if (bubbleAddSlider.value >= bubbleMaxSlider.value)
                bubbleAddSlider.value = bubbleMaxSlider.value;
            #endregion

            #region Speed
            // Speed uses the same three-slider layout and cap as bubble.
            speedMinValue = ReactivePbCharacterController.GetMinSpeed(_char);
            speedSkillValue = ReactivePbCharacterController.GetSkillValue(_char, SkillType.SPEED);
            speedMaxValue = ReactivePbCharacterController.GetMaxSpeed(_char);

            speedMaxSlider.value = speedMaxValue * graphScale;
            speedCurrentSlider.value = speedMinValue * graphScale;
            speedAddSlider.value = (speedMinValue + speedSkillValue) * graphScale;

            if (speedAddSlider.value >= speedMaxSlider.value) 
                speedAddSlider.value = speedMaxSlider.value;
            #endregion

            #region Power
            // The range stat reads the water range getters and the POWER skill type.
            powerMinValue = ReactivePbCharacterController.GetMinWaterRange(_char);
            powerSkillValue = ReactivePbCharacterController.GetSkillValue(_char, SkillType.POWER);
            powerMaxValue = ReactivePbCharacterController.GetMaxWaterRange(_char);

            powerMaxSlider.value = powerMaxValue * graphScale;
            powerCurrentSlider.value = powerMinValue * graphScale;
            powerAddSlider.value = (powerMinValue + powerSkillValue) * graphScale;

            if (powerAddSlider.value >= powerMaxSlider.value)
                powerAddSlider.value = powerMaxSlider.value;
            #endregion
        }

        /// <summary>
        /// Collects skill ids from the bubble, hat, wing and shashasha items, sums their level-1
        /// master values per skill type, and rebuilds one row per type under skillContent.
        /// </summary>
        private void SkillListRefresh(ReactivePbCharacter _char)
        {
            // Used here only as an ordered list of skill ids; nothing subscribes to it.
            var skillList = new ReactiveCollection<int>();

            // 吹き出し
            if (ReactivePbCharacterController.GetBubbleItem(_char) != null)
            {
                var bubbleSkills = ReactivePbCharacterController.GetBubbleItem(_char).skills;

                for (int i = 0; i < bubbleSkills.Count; i++)
                {
                    skillList.Add(bubbleSkills[i]);
                }
            }

            // ぼうし
            if (ReactivePbCharacterController.GetHatItem(_char) != null)
            {
                var hatSkills = ReactivePbCharacterController.GetHatItem(_char).skills;

                for (int i = 0; i < hatSkills.Count; i++)
                {
                    skillList.Add(hatSkills[i]);
                }
            }

            // はね
            if (ReactivePbCharacterController.GetWingItem(_char) != null)
            {
                var wingSkills = ReactivePbCharacterController.GetWingItem(_char).skills;

                for (int i = 0; i < wingSkills.Count; i++)
                {
                    skillList.Add(wingSkills[i]);
                }
            }

            // しゃしゃしゃー
            if (ReactivePbCharacterController.GetShashashaItem(_char) != null)
            {
                var shashashaSkills = ReactivePbCharacterController.GetShashashaItem(_char).skills;

                for (int i = 0; i < shashashaSkills.Count; i++)
                {
                    skillList.Add(shashashaSkills[i]);
                }
            }

            // Old rows are destroyed and the map emptied before rebuilding. Unity's Destroy takes
            // effect after the current frame's update, so the old rows are removed at the end of
            // the frame.
            foreach (var item in skillEntityDic)
            {
                Destroy(item.Value.gameObject);
            }

            skillEntityDic.Clear();

            var dic = new Dictionary<SkillType, int>();

            // Duplicate skill ids add up. Two items that each carry skill 3, worth 10 at level 1,
            // give a single row for type 3 with 20.
            for (int i = 0; i < skillList.Count; i++)
            {
                var target = skillList[i];

                // Skill ids are cast straight to SkillType, so the enum values must match the ids
                // stored on items.
                if (dic.ContainsKey((SkillType)target))
                {
                    dic[(SkillType)target] = dic[(SkillType)target] + GetSkillMasterValue(target);
                }
                else
                {
                    dic.Add((SkillType)target, GetSkillMasterValue(target));
                }
            }

            foreach (var pair in dic)
            {
                var _skillType = (int)pair.Key;
                // Icon index is taken as skill type minus 1, so skill types are expected to start
                // at 1.
                var iconIndex = _skillType - 1;

                if (skillEntityDic.ContainsKey(pair.Key))
                {
                    // The skill description is a format string that receives the summed value as
                    // {0}.
                    skillEntityDic[pair.Key].SetData(InvenItemSkillEntityPresenter.SkillEntityType.UserInformation, iconIndex, string.Format(MVP.Singleton<MVP.ModelManager>.Instance.SkillDescMaster[_skillType].desc, pair.Value));
                }
                else
                {
                    // Each new row is parented under skillContent, then its local position is
                    // reset to zero and its scale to one.
                    var entity = GameObject.Instantiate(entityPrefab);
                    entity.transform.SetParent(skillContent);
                    entity.transform.localPosition = Vector3.zero;
                    entity.transform.localScale = Vector3.one;

                    var entityPresenter = entity.GetComponent<InvenItemSkillEntityPresenter>();
                    entityPresenter.SetData(InvenItemSkillEntityPresenter.SkillEntityType.UserInformation, iconIndex, string.Format(MVP.Singleton<MVP.ModelManager>.Instance.SkillDescMaster[_skillType].desc, pair.Value));

                    skillEntityDic.Add(pair.Key, entityPresenter);
                }
            }
        }

        /// <summary>
        /// Builds the master key by joining the id and level digits, so skill 12 at level 1 gives
        /// 121. The key depends only on the joined digits, so id 1 at level 11 and id 11 at level 1
        /// read the same entry.
        /// </summary>
        public int GetSkillMasterValue(int skill_id, int skill_level = 1)
        {
            var keyId = int.Parse(string.Format("{0}{1}", skill_id, skill_level));

            return Singleton<ModelManager>.Instance.SkillMaster[keyId].value;
        }
    }
}
