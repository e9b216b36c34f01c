/*
 * Fills the quest information popup for one story stage. It sets a difficulty heading, the
 * navigator portrait and texts from the stage description, up to five regular monster rows and an
 * optional boss row. Before deploy it creates any missing sprite holders and takes the stage id
 * from Args when present, overriding the inspector value. It then reads the description and stage
 * masters and fills the widgets. Before open it wires the close button.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UniRx;
using MVP;
using GalvaTor;
using Galnetix;

public class StoryQuestInfoPresenter : ArgumentizedAnimatorPresenterBase<StoryQuestInfoPresenterArgs>, ILayoutBeforeDeployHandler
{
	/// <summary>
	/// Hex colour inserted around the difficulty word in the monster heading.
	/// </summary>
	public const string questLevelTextColorHex = "#4AB4FFFF";
	public const string appearMonsterTextColorHex = "#FFE200FF"; 

	/// <summary>
	/// Used as set in the inspector only when no Args are supplied.
	/// </summary>
	[Tooltip("Stage id to show")]
	public int StageId;

	[TransformPath("AniRoot/CloseButton")] public Button closeButton;
	[TransformPath("AniRoot/QuestStory/QuestGoalTitle")] public Text questGoalTitleText;
	[TransformPath("AniRoot/QuestStory/QuestGoalDesc")] public Text questGoalDescText;
	[TransformPath("AniRoot/QuestStory/QuestDesc")] public Text questDescText;
    [TransformPath("AniRoot/QuestStory/TalkCharacter")] public Image talkCharacterStandImage;
	[TransformPath("AniRoot/StageInformation/MonsterInformationText")] public Text monsterInfoTitleLabel;

	#region sprite groups
	/// <summary>
	/// The tables and the parallel name, image and level arrays are indexed together, so each array
	/// needs at least monsterTables.Length entries.
	/// </summary>
	[TransformPath(new string[] { "AniRoot/StageInformation/Monster/MonsterTable 1", "AniRoot/StageInformation/Monster/MonsterTable 2", "AniRoot/StageInformation/Monster/MonsterTable 3", "AniRoot/StageInformation/Monster/MonsterTable 4", "AniRoot/StageInformation/Monster/MonsterTable 5" })] public GameObject[] monsterTables;
	[TransformPath(new string[] { "AniRoot/StageInformation/Monster/MonsterTable 1/MonsterTablebt/Name", "AniRoot/StageInformation/Monster/MonsterTable 2/MonsterTablebt/Name", "AniRoot/StageInformation/Monster/MonsterTable 3/MonsterTablebt/Name", "AniRoot/StageInformation/Monster/MonsterTable 4/MonsterTablebt/Name", "AniRoot/StageInformation/Monster/MonsterTable 5/MonsterTablebt/Name" })] public Text[] monsterNameTexts;

	[TransformPath("AniRoot/StageInformation/Monster/BossMonsterTable 1")] public GameObject bossMonsterGroup;
	[TransformPath("AniRoot/StageInformation/Monster/BossMonsterTable 1/MonsterTablebt/Name")] public Text bossMonsterNameText;
	[TransformPath("AniRoot/StageInformation/Monster/BossMonsterTable 1/BossMonsterTable/MonsterLvText")] public Text bossMonsterLevelText;
	[TransformPath("AniRoot/StageInformation/Monster/BossMonsterTable 1/BossMonsterTable/Monster")] public Image bossMonsterImage;

	[TransformPath(new string[] { "AniRoot/StageInformation/Monster/MonsterTable 1/MonsterTable/Monster", "AniRoot/StageInformation/Monster/MonsterTable 2/MonsterTable/Monster", "AniRoot/StageInformation/Monster/MonsterTable 3/MonsterTable/Monster", "AniRoot/StageInformation/Monster/MonsterTable 4/MonsterTable/Monster", "AniRoot/StageInformation/Monster/MonsterTable 5/MonsterTable/Monster" })] public Image[] monsterImages;
	[TransformPath(new string[] { "AniRoot/StageInformation/Monster/MonsterTable 1/MonsterTable/MonsterLvText", "AniRoot/StageInformation/Monster/MonsterTable 2/MonsterTable/MonsterLvText", "AniRoot/StageInformation/Monster/MonsterTable 3/MonsterTable/MonsterLvText", "AniRoot/StageInformation/Monster/MonsterTable 4/MonsterTable/MonsterLvText", "AniRoot/StageInformation/Monster/MonsterTable 5/MonsterTable/MonsterLvText" })] public Text[] monsterLevelTexts;

	/// <summary>
	/// Created in OnLayoutBeforeDeploy only while still null, so a holder assigned beforehand is
	/// reused.
	/// </summary>
	public ResourceHolder<Sprite> navigatorSprites = null;
	public ResourceHolder<Sprite> monsterSprites = null;
	
	#endregion

	#region private
	void _applyI18N () {
		// Level 2 maps to NORMAL and level 3 to HARD. Any other value, including 1, keeps EASY.
		int stageLevel = ModelManager.Instance.GetStageLevel(StageId);
		string heading = "STORY:EASY";

		switch (stageLevel) {
		case 2:
			heading = "STORY:NORMAL";
			break;

		case 3:
			heading = "STORY:HARD";
			break;
		}

		// The localized template receives the colour hex first and the localized difficulty word
		// second.
		monsterInfoTitleLabel.text = string.Format(I18N.Get("STORY:APPEAR_MONSTER_<color={0}>({1})</color>"), questLevelTextColorHex, I18N.Get(heading));
	}
	#endregion

	public override IEnumerator OnLayoutBeforeDeploy()
	{
		// The base deploy finishes before Args are read or widgets are filled.
		yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());

        if (navigatorSprites == null) {
            navigatorSprites = new ResourceHolder<Sprite>().AddTo(this);
        }
		
		if (monsterSprites == null) {
			monsterSprites = new ResourceHolder<Sprite>().AddTo(this);
		}

        // Args take precedence, and their delegate is called here, at deploy time.
        if (this.Args != null) {
            StageId = this.Args.GetStageID();
        }

        // Runs after StageId is final, because the difficulty comes from that id.
        _applyI18N ();

        StageDescriptionMaster stageDesc = StageDescriptionMasterController.Get(ModelManager.Instance.StageDescriptionsMaster, StageId);
        StageMaster stageInfo = StageMasterController.Get(ModelManager.Instance.StagesMaster, StageId);
        // Without a description, the portrait is hidden and all three texts are cleared.
        if (stageDesc != null)
        {
            talkCharacterStandImage.enabled = true;
            talkCharacterStandImage.sprite = navigatorSprites.Get(StageDescriptionMasterController.GetNavigatorSpritePath(stageDesc));
            talkCharacterStandImage.SetNativeSize();
        }
        else
        {
            talkCharacterStandImage.enabled = false;
        }

        questGoalTitleText.text = stageDesc != null ? stageDesc.title : string.Empty;
        questGoalDescText.text = stageDesc != null ? stageDesc.quest_desc : string.Empty;
        questDescText.text = stageDesc != null ? stageDesc.desc : string.Empty;

		StageMaster.StageMonsterInfo[] monsterInfos = null;
		// If the stage has no monster entries, monsterInfos stays null and every table is hidden.
		if (StageMasterController.MonsterInfos(stageInfo).Any()) {
			monsterInfos = StageMasterController.MonsterInfos(stageInfo).ToArray();
		}

        for (int i = 0, iend = monsterTables.Length; i < iend; i++) {
            // With 3 monster entries, tables 0 to 2 are shown and 3 to 4 are hidden. Entries
            // beyond the table count are not displayed.
            bool isIndexActive = monsterInfos != null && i < monsterInfos.Length;
            monsterTables[i].SetActive(isIndexActive);
            if (isIndexActive) {
                MonsterNameMaster monsterNameInfo = MonsterNameMasterController.Get(ModelManager.Instance.MonsterNamesMaster, monsterInfos[i].monster_id);
				monsterNameTexts[i].text = monsterNameInfo.name;
                monsterLevelTexts[i].text = string.Format(I18N.Get("STORY:LV_{0}"), monsterInfos[i].monster_level);
                monsterImages[i].sprite = monsterSprites.Get(monsterInfos[i].GetIconPath());
                monsterImages[i].SetNativeSize();
            }
        }

        bossMonsterGroup.SetActive(StageMasterController.HasBoss(stageInfo));
        // The boss row's visibility and its contents both depend on the same HasBoss check.
        if (StageMasterController.HasBoss(stageInfo))
        {
            BossNameMaster bossNameInfo = BossNameMasterController.Get(ModelManager.Instance.BossNamesMaster, stageInfo.boss_id);
            bossMonsterNameText.text = bossNameInfo.name;
            bossMonsterLevelText.text = string.Format(I18N.Get("STORY:LV_{0}"), stageInfo.boss_level);
            // The boss id is zero-padded to three digits, so boss_id 7 loads "Icon/Boss/007".
            bossMonsterImage.sprite = monsterSprites.Get(string.Format("Icon/Boss/{0:D3}", stageInfo.boss_id));
            bossMonsterImage.SetNativeSize();
        }
    }

    public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
	{
        this.AddCloseButton(closeButton);
		yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
	}
}

public class StoryQuestInfoPresenterArgs : PresenterArgs
{
	#region constructor
	/// <summary>
	/// The stage id is kept as a delegate, so its value is taken when the popup deploys rather than
	/// when these args are built.
	/// </summary>
	public StoryQuestInfoPresenterArgs(Func<int> get_stage_id) : base()
	{
        this.GetStageID = get_stage_id;
	}
	#endregion

	#region properties
	public Func<int> GetStageID { get; private set; } // Return StageId 
	#endregion
}
