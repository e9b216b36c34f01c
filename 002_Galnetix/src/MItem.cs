/*
 * Runs one collectable item on the board, from hidden inside another object through pickup to
 * recycling. The numeric ID picks a category in GetItemType, and Init uses that category to decide
 * whether water can destroy the item. OnOutToObject drops it, OnSpray scatters it and OnThrow arcs
 * it. Each of these paths ends by registering it with MItemManager.AddItem. OnTake applies it at
 * once, or first tweens it to the space in m_itemTakenIndex. TakeItem then notifies the player,
 * subscribers and scripts, removes it from the map and recycles it a second later. AnimationPlay
 * alone switches clips and moves the take collider.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class MItem : MSpace
{
	/// <summary>
	/// IDs are grouped in ranges that GetItemType classifies, so a new ID only gets the right
	/// category if it falls in a matching range.
	/// </summary>
	public enum Item
	{
		None = -1,
		
		BuffSuperSanSam = 2101,
		ReviverTicket = 2102,
		BuffStrength = 2103,
		BuffLucci = 2104,
		BuffLedderBonus = 2105,
		Buff2106 = 2106,
		BuffSuperSave = 2107,
		BuffAttack = 2109,
		BuffHP = 2110,
		BuffReviverCoin = 2111,
		BuffSuperHongSam = 2112,
		BuffBubble = 2113,
		BuffPower = 2114,
		BuffSpeed = 2115,
		
		Needle = 3001,
		Shield = 3002,
		
		HealthPotion = 3003,
		XRay = 3004,
		Timer = 3005,
		
		Spring = 3006,
		
		PlasmaBomb = 3007,
		BigBomb = 3008,
		Bubble = 3009,
		PowerPotion = 3010,
		RedShoes = 3011,
		Tuttle = 3012,
		OWL = 3013,
		UFO = 3014,
		BlueDevil = 3015,
		SuperMan = 3016,
		GhostBubble = 3017,
		Ghost = 3018,
		SleepPotion = 3019,
		LegIron = 3020,
		BlueShoes = 3021,
		Tuttle_Can = 3022,
		UFO_Spanner = 3023,
		BlueDevilPotion = 3024,
		RedDevil = 3025,
		UltraBubble = 3026,

		Treasure3027 = 3027,
		Treasure3028 = 3028,

		LucciBronze = 3029,
		LucciSilver = 3030,
		LucciGold = 3031,
		LucciPocketBronze = 3032,
		LucciPocketSilver = 3033,
		LucciPocketGold = 3034,

		Glove = 3035,
		SuperTuttle = 3036,
		BrokenUFO = 3037,
		Treasure3038 = 3038,
		
		Quest_3101 = 3101,
		Quest_3102 = 3102,
		Quest_3103 = 3103,
		Quest_3104 = 3104,
		Quest_3105 = 3105,
		Quest_3106 = 3106,
		Quest_3107 = 3107,
		Quest_3108 = 3108,
		Quest_3109 = 3109,
		Quest_3110 = 3110,
		Quest_3111 = 3111,
		Quest_3112 = 3112,
		Quest_3113 = 3113,
		Quest_3114 = 3114,
		Quest_3115 = 3115,
		Quest_3116 = 3116,
		Quest_3117 = 3117,
		Quest_3118 = 3118,
		Quest_3119 = 3119,
		Quest_3120 = 3120,
		Quest_3121 = 3121,
		Quest_3122 = 3122,
		Quest_3123 = 3123,
		Quest_3124 = 3124,
		Quest_3125 = 3125,
		Quest_3126 = 3126,
		Quest_3127 = 3127,
		Quest_3128 = 3128,
		Quest_3129 = 3129,
		Quest_3130 = 3130,

		Quest_CloverMode = 3901,

		CharacterPiece_1 = 4001,
		CharacterPiece_2 = 4002,
		CharacterPiece_3 = 4003,
		CharacterPiece_4 = 4004,
		CharacterPiece_5 = 4005,
		CharacterPiece_6 = 4006,
		CharacterPiece_7 = 4007,
		CharacterPiece_8 = 4008,

		Material_10001 = 10001,
		Material_10002 = 10002,
		Material_10003 = 10003,
		Material_10004 = 10004,
		Material_10005 = 10005,
		Material_10006 = 10006,
		Material_10007 = 10007,
		Material_10008 = 10008,
		Material_10009 = 10009,
		Material_10010 = 10010,
		Material_10011 = 10011,
		Material_10012 = 10012,
		Material_10013 = 10013,
		Material_10014 = 10014,
		Material_10015 = 10015,
		Material_10016 = 10016,
		Material_10017 = 10017,
		Material_10018 = 10018,
		Material_10019 = 10019,
		Material_10020 = 10020,

		Material_13001 = 13001,
		Material_13002 = 13002,
		Material_13003 = 13003,
		Material_13004 = 13004,
		Material_13005 = 13005,
		Material_13006 = 13006,
		Material_13007 = 13007,
		Material_13008 = 13008,
		Material_13009 = 13009,
		Material_13010 = 13010,
		Material_13011 = 13011,
		Material_13012 = 13012,
		Material_13013 = 13013,
		Material_13014 = 13014,
		Material_13015 = 13015,
		Material_13016 = 13016,
		Material_13017 = 13017,
		Material_13018 = 13018,
		Material_13019 = 13019,
		Material_13020 = 13020,
		Material_13021 = 13021,
		Material_13022 = 13022,
		Material_13023 = 13023,
		Material_13024 = 13024,
		Material_13025 = 13025,
		Material_13026 = 13026,
		Material_13027 = 13027,
		Material_13028 = 13028,
		Material_13029 = 13029,
		Material_13030 = 13030,

		Material_16001 = 16001,
		Material_16002 = 16002,
		Material_16003 = 16003,
		Material_16004 = 16004,
		Material_16005 = 16005,
		Material_16006 = 16006,
		Material_16007 = 16007,
		Material_16008 = 16008,
		Material_16009 = 16009,
		Material_16010 = 16010,
		Material_16011 = 16011,
		Material_16012 = 16012,
		Material_16013 = 16013,
		Material_16014 = 16014,
		Material_16015 = 16015,
		Material_16016 = 16016,
		Material_16017 = 16017,
		Material_16018 = 16018,
		Material_16019 = 16019,
		Material_16020 = 16020,
		Material_16021 = 16021,
		Material_16022 = 16022,
		Material_16023 = 16023,
		Material_16024 = 16024,
		Material_16025 = 16025,
		Material_16026 = 16026,
		Material_16027 = 16027,
		Material_16028 = 16028,
		Material_16029 = 16029,
		Material_16030 = 16030
	}
	
	public enum ItemType
	{
		Quest,
		Active,
		Present,
		Material,
		Piece,
		Buff,
	}

	/// <summary>
	/// Values here do not match Item values of the same name (Needle is 2001 here, 3001 in Item),
	/// and nothing in this file maps one to the other.
	/// </summary>
	public enum ActiveItem
	{
		None = -1,
		
		Needle = 2001,
		Shield = 2002,
		
		ActiveGacha = 2003,
		HealthPotion = 3004,
		XRay = 2005,
		
		Spring = 2006,
		Timer = 2007,
		
		PlasmaBomb = 2008,
		BigBomb = 2009,
		
		Tuttle_Can = 2010,
		UFO_Spanner = 2011,
		BlueDevilPotion = 2012
	}
	
	/// <summary>
	/// Each value is handled in AnimationPlay; only Idle, Xray, Take and Flicker play a named
	/// animator state.
	/// </summary>
	public enum ClipName
	{
		Hide,
		Idle,
		Take,
		Xray,
		Flicker,
	}

	// motion handle
	public Animator m_animator;
	
	// active item sprite for form change
	public SpriteRenderer m_bodySprite;
	public SpriteRenderer m_bodyLightSprite;
	/// <summary>
	/// Pickup is switched off in two ways: SetActiveTrigger moves this collider far away, while
	/// OnThrow and OnTake clear its enabled flag during flights.
	/// </summary>
	public BoxCollider2D m_takeCollider;

	[HideInInspector]
	public ItemType m_itemType = ItemType.Active;

	/// <summary>
	/// Read by OnEnterWater; recomputed by SetBrokenAble on every Init.
	/// </summary>
	[HideInInspector]
	public bool m_isCanBroken = true;

	public delegate void OnTakeDelegate(MItem item);
	/// <summary>
	/// Fired once from TakeItem; Init clears it so handlers added during an earlier use of a
	/// recycled item are dropped.
	/// </summary>
	public event OnTakeDelegate m_onTakeDelegate;

	/// <summary>
	/// Updated only while alive, so after SetAlive(false) it keeps the last clip played before
	/// death.
	/// </summary>
	private ClipName m_lastClipName;
	/// <summary>
	/// Stored by OnTake because TakeItem may run later, after the move tween completes.
	/// </summary>
	private MPlayer  m_ownerPlayer;

	/// <summary>
	/// Spring and HealthPotion share slot 2, XRay and Timer share slot 3; any other item returns
	/// -1.
	/// </summary>
	public static int GetSlotIndex(Item item)
	{
		switch (item) 
		{
		case Item.Needle:
			return 0;
		case Item.Shield:
			return 1;
		case Item.Spring:
		case Item.HealthPotion:
			return 2;
		case Item.XRay:
		case Item.Timer:
			return 3;
			
		default:
			return -1;
		}
	}

	public static bool IsCanAddBuffSlot(Item item)
	{
		switch (item) 
		{
		case Item.Tuttle_Can:
		case Item.UFO_Spanner:
		case Item.BlueDevilPotion:
		case Item.ReviverTicket:
		case Item.BuffReviverCoin:
			return true;
		}

		return false;
	}

	public static bool IsDeBuffItem(int itemID)
	{
		switch (itemID) 
		{
		case (int)Item.BlueDevil: // itemID = 3015
			return true;
		}

		return false;
	}

	public static ItemType GetItemType(Item item)
	{
		return GetItemType((int)item);
	}

	/// <summary>
	/// Ranges are tested from the highest down, so order matters: 4003 returns Piece before the
	/// Quest test, 3901 returns Quest, 3030 returns Present, 2105 returns Buff, and 3035 falls
	/// through to Active. 10000 itself is Piece, since only values above 10000 are Material.
	/// </summary>
	public static ItemType GetItemType(int itemID)
	{
		if (itemID > 10000) {
			return ItemType.Material;
		}

		if (itemID > 4000) {
			return ItemType.Piece;
		}

		if (itemID > 3100) {
			return ItemType.Quest;
		}

		if ((itemID >= 3027 && itemID <= 3034) || itemID == 3038) {
			return ItemType.Present;
		}
		
		if (itemID < 3000) {
			return ItemType.Buff;
		}
		
		return ItemType.Active;
	}

	public void SetSprite(Sprite body, Sprite light)
	{
		m_bodySprite.sprite = body;
		m_bodyLightSprite.sprite = light;
	}

	/// <summary>
	/// An alive item returns early, so a second Init keeps its subscribers. SetItemType must run
	/// before SetBrokenAble, which reads m_itemType.
	/// </summary>
	public override void Init()
	{
		if (m_alive) {
			return;
		}
		
		m_onTakeDelegate = null;

		SetItemType();
		SetBrokenAble();
		SetAlive(true);
	}
	
	void SetItemType()
	{
		// get : id type
		m_itemType = GetItemType(m_id);
	}
	
	/// <summary>
	/// Active items always break, Present items break except the two treasures, and Quest items
	/// break only in clover mode. Buff, Material and Piece stay false; for example 3029 is Present
	/// and breaks, 3028 does not.
	/// </summary>
	void SetBrokenAble()
	{
		// item can broken
		m_isCanBroken = false;

		if (m_itemType == ItemType.Active) {
			m_isCanBroken = true;
			
		} else if (m_itemType == ItemType.Present) {
			switch ((Item)m_id) {
			case Item.Treasure3027:
				m_isCanBroken = false;
				break;
				
			case Item.Treasure3028:
				m_isCanBroken = false;
				break;
				
			default:
				m_isCanBroken = true;
				break;
			}
		} else if (m_itemType == ItemType.Quest) {
			switch ((Item)m_id) {
			case Item.Quest_CloverMode:
				m_isCanBroken = true;
				break;
				
			default:
				m_isCanBroken = false;
				break;
			}
		}
	}

	/// <summary>
	/// Position is copied before reparenting so the item sits where its holder is. The Hide clip
	/// also moves the collider away, so a hidden item cannot be picked up.
	/// </summary>
	public void OnAddToObject(Transform trans)
	{
		m_transform.position = trans.position;
		SetDepth();
		m_transform.parent = trans;

		AnimationPlay(ClipName.Hide);
	}
	
	/// <summary>
	/// Copying the source space's taken index makes a later OnTake fly the item to that space
	/// before applying it.
	/// </summary>
	public void OnOutToObject(MSpace space)
	{
		// monster drop item
		if (space != null) {
			m_itemTakenIndex = space.m_itemTakenIndex;
		}

		PlayDropSound();
		
		m_transform.parent = MItemManager.Instance.m_transform;
		
		AnimationPlay(ClipName.Idle);

		LoadPosition();
		
		MItemManager.Instance.AddItem(this);

		// The visual pops in from a small scale over 0.3 seconds with a BackOut overshoot.
		var cfg = new GoTweenConfig()
				.setEaseType (GoEaseType.BackOut)
				.scale (new Vector3(0.1f, 0.1f, 1.0f), true);

		m_tween = Go.from(m_visualObejctTransform, 0.3f, cfg);
	}

	/// <summary>
	/// Materials and the two treasures have their own sounds, other presents drop silently, and all
	/// remaining types share the default sound.
	/// </summary>
	void PlayDropSound()
	{
		switch (m_itemType) {
			case ItemType.Material:
				SoundManager.Instance.PlaySound("ef_034");
				break;
			
			case ItemType.Present:
				if (m_id == (int)Item.Treasure3027 || m_id == (int)Item.Treasure3028) {
					SoundManager.Instance.PlaySound("ef_035");
				}
				break;
			
			default:
				SoundManager.Instance.PlaySound("item_018");
				break;
		}
	}

	/// <summary>
	/// Written by OnSpray and OnThrow; nothing in this class reads them.
	/// </summary>
	public int m_sprayStartX { get; set; }
	public int m_sprayStartY{ get; set; }
		
	/// <summary>
	/// Leaves the map first and rejoins it only in OnCompleteSpray, after a 1 second ExpoOut flight
	/// of the visual from the center point and 0.1 scale.
	/// </summary>
	public void OnSpray(Point2D center)
	{
		// left items : drop
		MItemManager.Instance.RemoveMap(this);
		
		// monster drop item
		m_sprayStartX = center.X;
		m_sprayStartY = center.Y;

		AnimationPlay(ClipName.Idle);

		ResetVisualObject();

		GoTweenConfig cfg = new GoTweenConfig()
				.scale (new Vector3(0.1f, 0.1f, 1.0f), false)
				.setEaseType (GoEaseType.ExpoOut)
				.position (new Vector3(center.X, center.Y, m_visualObejctTransform.position.z), false)
				.onComplete(OnCompleteSpray);

		m_tween = Go.from(m_visualObejctTransform, 1.0f, cfg);
	}
	
	/// <summary>
	/// m_position is read before ForceSetPosition moves the transform to center, so the linear
	/// tween carries the item from center back to its own cell over delay seconds. A second tween
	/// lifts the visual by height and back down in two PingPong halves of delay * 0.5, ending with
	/// the move. Only the move tween is kept in m_tween.
	/// </summary>
	public void OnThrow(Point2D center, float delay, float height)
	{
		m_takeCollider.enabled = false;

		// left items : drop
		MItemManager.Instance.RemoveMap(this);
		
		// monster drop item
		m_sprayStartX = center.X;
		m_sprayStartY = center.Y;
		
		AnimationPlay(ClipName.Idle);

		Vector3 pos = m_transform.position;
		pos.x = m_position.X; 
		pos.y = m_position.Y;
		
		ForceSetPosition(center);

		var cfg = new GoTweenConfig().position(pos, false).setEaseType(GoEaseType.Linear);
		m_tween = Go.to(m_transform, delay, cfg);


		Vector3 pos2 = m_visualObject.transform.localPosition;
		pos2.y += height;
		var cfg2 = new GoTweenConfig().localPosition(pos2, false).setEaseType(GoEaseType.QuadInOut)
					.setIterations(2, GoLoopType.PingPong)
					.onComplete(TrowCanonComplete);
		Go.to(m_visualObject.transform, delay * 0.5f, cfg2);
	}

	/// <summary>
	/// Registers the item again and re-enables the collider disabled at the start of OnThrow.
	/// </summary>
	void TrowCanonComplete(AbstractGoTween o = null)
	{
		MItemManager.Instance.AddItem(this);
		m_takeCollider.enabled = true;
	}
	
	/// <summary>
	/// Completion of the OnSpray tween: the item rejoins the manager and scripts are told of the
	/// spray.
	/// </summary>
	public void OnCompleteSpray(AbstractGoTween o = null)
	{
		MItemManager.Instance.AddItem(this);
		MScriptManager.Instance.ScriptItemSpray(this);
	}

	/// <summary>
	/// Only sets the flag; AnimationPlay, OnXray and OnFinishFlicker do nothing once it is false.
	/// </summary>
	public override void SetAlive(bool value)
	{
		m_alive = value;
	}

	/// <summary>
	/// An invisible item shows the Xray clip instead of disappearing.
	/// </summary>
	protected override void SetVisible(bool value)
	{
		// vale is visible stuts
		if (value == false) {
			AnimationPlay(ClipName.Xray);
		} else {
			AnimationPlay(ClipName.Idle);
		}
		
		OnChangeVisibleDelegate(value);
	}
	
	/// <summary>
	/// Outside PVP, dead or hidden items are ignored; PVP skips both checks. With a nonzero taken
	/// index the collider is disabled, any running tween is destroyed so it cannot fight the new
	/// one, and the item flies for 1 second to that space before TakeItem runs.
	/// </summary>
	public void OnTake(MPlayer player)
	{
		if (MGameManager.Instance.isPVP == false) {
			if (false == m_alive) {
				return;
			}
			
			if (m_lastClipName == ClipName.Hide) {
				return;
			}
		}

		m_ownerPlayer = player;

		if (m_itemTakenIndex == 0) {
			TakeItem();

		} else {
			SoundManager.Instance.PlaySound("item_015");
			m_takeCollider.enabled = false;

			var targetSpace = MMapManager.Instance.GetSpaceIndex(m_itemTakenIndex);
			Point2D point = targetSpace.m_position;

			Vector3 pos = m_transform.position;
			pos.x = point.X; 
			pos.y = point.Y;

			if (m_tween != null) {
				m_tween.destroy();
			}

			var cfg = new GoTweenConfig().position(pos, false).setEaseType(GoEaseType.ExpoInOut)
					.onComplete(OnTakenMoveComplete);

			m_tween = Go.to(m_transform, 1.0f, cfg);
		}
	}
	
	/// <summary>
	/// Take must play before SetAlive(false), because AnimationPlay returns early on a dead item.
	/// The one-second delay before Recycle leaves time for the Take clip.
	/// </summary>
	void TakeItem()
	{
		SoundManager.Instance.PlaySound("item_015");
		
		AnimationPlay(ClipName.Take);

		SetAlive(false); // remove item form map

		m_ownerPlayer.OnTakeItem((Item)m_id); // item apply

		if (m_onTakeDelegate != null) {
			m_onTakeDelegate(this);
		}
		
		MScriptManager.Instance.ScriptItemTaken(this);
		
		MItemManager.Instance.RemoveMap(this);
		
		if (m_isQuest) {
			GameUIManager.Instance.MakeQuestParticle(this);
		}

		Invoke("Recycle", 1.0f);
	}

	/// <summary>
	/// Deactivates the object and hands it back to ObjectManager's pool.
	/// </summary>
	public override void Recycle()
	{
		base.Recycle();

		m_gameObject.SetActive(false);
		ObjectManager.Instance.RecycleItem(this);
	}
	
	/// <summary>
	/// Reloads the grid position after the flight, then applies the item.
	/// </summary>
	void OnTakenMoveComplete(AbstractGoTween o = null)
	{
		LoadPosition();
		TakeItem();
	}

	/// <summary>
	/// Reveals only a hidden item, for 3 seconds.
	/// </summary>
	void OnXray()
	{
		if (!m_alive) {
			return;
		}

		if (m_lastClipName == ClipName.Hide) {
			float time = 3;
			
			AnimationPlay(ClipName.Xray);
			Invoke("OnFinishXray", time);
		}
	}
	
	/// <summary>
	/// Hides again only if the clip is still Xray, so an Idle or Take started meanwhile is kept.
	/// </summary>
	void OnFinishXray()
	{
		if (!m_alive) {
			return;
		}

		if (m_lastClipName == ClipName.Xray) {
			AnimationPlay(ClipName.Hide);
		}
	}

	/// <summary>
	/// Hide turns off both the animator object and pickup; Take keeps the animator for the pickup
	/// clip but removes pickup; the other clips turn both on.
	/// </summary>
	void AnimationPlay(ClipName name) 
	{
		if (!m_alive) {
			return;
		}

		switch (name) {
			case ClipName.Hide:
				SetActiveTrigger(false);
				m_animator.gameObject.SetActive(false);
				break;
			
			case ClipName.Idle:
				SetActiveTrigger(true);
				m_animator.gameObject.SetActive(true);
				m_animator.Play("Idle");
				break;
			
			case ClipName.Xray:
				SetActiveTrigger(true);
				m_animator.gameObject.SetActive(true);
				m_animator.Play("Xray");
				break;
			
			case ClipName.Take:
				SetActiveTrigger(false);
				m_animator.gameObject.SetActive(true);
				m_animator.Play("Take");
				break;
			
			case ClipName.Flicker:
				SetActiveTrigger(true);
				m_animator.gameObject.SetActive(true);
				m_animator.Play("Flicker");
				break;
		}
		
		m_lastClipName = name;
	}
	
	/// <summary>
	/// Only items marked breakable by SetBrokenAble are destroyed by water.
	/// </summary>
	public override void OnEnterWater()
	{
		if (!m_isCanBroken) {
			return;
		}
		
		Die();
	}

	/// <summary>
	/// The 0.9 scale is the size the OnSpray tween returns the visual to.
	/// </summary>
	public override void ResetVisualObject()
	{
		m_visualObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
	}

	/// <summary>
	/// Order: mark dead, leave the map, notify scripts, then return to the pool.
	/// </summary>
	public override void Die()
	{
		SetAlive(false);
		
		MItemManager.Instance.RemoveMap(this);

		MScriptManager.Instance.ScriptDieComplete(this);

		Recycle();
	}

	/// <summary>
	/// Pickup is toggled by placing the collider at (0.5, 0.5) or at (-100, -100), leaving its
	/// enabled flag unchanged.
	/// </summary>
	public void SetActiveTrigger(bool value)
	{
		if (value) {
			m_takeCollider.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
		} else {
			m_takeCollider.transform.localPosition = new Vector3(-100, -100, 0);
		}
	}
	
	/// <summary>
	/// The item is destroyed 8.5 seconds later unless it has been taken or has died by then.
	/// </summary>
	public void OnFlicker()
	{
		AnimationPlay(ClipName.Flicker);
		Invoke("OnFinishFlicker", 8.5f);
	}
	
	/// <summary>
	/// The alive check stops a taken or already destroyed item from dying a second time.
	/// </summary>
	void OnFinishFlicker()
	{
		if (!m_alive) {
			return;
		}

		Debug.Log("못먹었네~ 없어진다~");
		Die();
	}
	
	/// <summary>
	/// Ends early as soon as the clip is no longer Idle. Each flicker resets the delay to 35% of
	/// the remaining time, so flickers grow more frequent: with time 10, the first comes after
	/// about 3.5 s, the next about 2.3 s later. Time spent inside FlickerOnce is not subtracted
	/// from disapperTime. Die runs when it reaches zero.
	/// </summary>
	IEnumerator Flicker(float time)
	{
		float disapperTime = time;
		
		float flickerDelay = disapperTime * 0.35f;
		
		while (disapperTime > 0)
		{
			if (m_lastClipName != ClipName.Idle) {
				yield break;
			}
			
			disapperTime -= Time.deltaTime;
			flickerDelay -= Time.deltaTime;
			
			if (flickerDelay <= 0) {
				flickerDelay = disapperTime * 0.35f;
				
				yield return StartCoroutine(FlickerOnce(6.0f));
			}
			
			yield return null;
		}
		
		Die();
	}
	
	/// <summary>
	/// Alpha falls from 1 to 0 at speed per second, the visual is hidden, then alpha rises back to
	/// 1 and the visual is shown again; at speed 6 each half lasts about 1/6 second.
	/// </summary>
	IEnumerator FlickerOnce(float speed)
	{
		bool isAppear = false;
		
		Color color = new Color(1,1,1,1);
		color.a = 1;
		
		while (true)
		{
			if (!isAppear) {
				color.a -= speed * Time.deltaTime;
				
				if (color.a <= 0) {
					m_visualObject.SetActive(false);
					isAppear = true;
				}
			} else {
				color.a += speed * Time.deltaTime;
				
				if (color.a >= 1) {
					m_visualObject.SetActive(true);
					yield break;
				}
			}

			if (m_bodySprite != null) {
				m_bodySprite.color = color;
			}

			if (m_bodyLightSprite != null) {
				m_bodyLightSprite.color = color;
			}
			
			yield return null;
		}
	}
}
