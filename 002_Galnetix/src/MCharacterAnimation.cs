/*
 * Drives a character's stacked bone animations (body, optional head and body part overlays,
 * balloon, part boom and vehicle) from a single BodyMotion choice. PlayAniamtion checks that the
 * body has the clip. TotalAnimationPlay then plays it on the body, lets each part pick its draw
 * depth from the player's facing and play the same clip name, and finally picks a balloon or
 * vehicle clip or sets both layers to "none". Move clips are collected into lists at Start and
 * whenever a part is swapped, so SetMoveAnimationSpeed can change all their fps in one pass.
 * Material swaps, visibility, tinting and a blink effect on avoid are also handled here; the blink
 * shares its countdown with MPlayer.
 */
using SmoothMoves;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PririRix;
using UnityEngine.Events;


public class MCharacterAnimation : MonoBehaviour
{
    /// <summary>
    /// Holds the pending completion-callback coroutine of the latest PlayAniamtion call, so that
    /// the next call can cancel it and only the newest callback fires.
    /// </summary>
    private IEnumerator m_lastIEnumerator = null;

    public enum BalloonMotion
    {
        none = 0,
        Dead,
        Balloon_lock,
        Balloon_escape,
    }

    /// <summary>
    /// Each value's integer is used as an index into m_bodyMotionNames, and the names double as
    /// clip names on the body, part, balloon and part-boom animations. The order here must match
    /// that array.
    /// </summary>
    public enum BodyMotion
    {
        None = 0,
        Stand,
        Stand_sleep,
        Stand_smile,
        Stand_look,
        Stand_front,
        Stand_left,
        Stand_right,
        Stand_back,
        Move_front,
        Move_left,
        Move_right,
        Move_back,
        Jump_front,
        Jump_left,
        Jump_right,
        Jump_back,
        Start,
        Win,
        Revival,
        Shot,
        Dead,
        Balloon_lock,
        Balloon_escape,
        V_in,
        V_stand_f,
        V_stand_l,
        V_stand_r,
        V_stand_b,
        V_move_f,
        V_move_l,
        V_move_r,
        V_move_b,
        V_out,
    }

    /// <summary>
    /// The value's name becomes the last folder entry of the material path built in ChangeMaterial,
    /// e.g. "red".
    /// </summary>
    public enum CharacterColor
    {
        plain = 0,
        red,
        blue,
        pink,
        yellow,
        pupple,
        green,
    }

    /// <summary>
    /// Only In is played by name in this class; the stand and move clips on the part-boom layer are
    /// reached through the matching BodyMotion names in PartsBombPlay.
    /// </summary>
    public enum PartBoomMotion
    {
        In = 0,
        Stand_front,
        Stand_left,
        Stand_right,
        Stand_back,
        Stand_front_b,
        Stand_left_b,
        Stand_right_b,
        Stand_back_b,
        Move_front,
        Move_left,
        Move_right,
        Move_back,
        Move_front_b,
        Move_left_b,
        Move_right_b,
        Move_back_b,
        V_in,
        V_in_b,
        V_out,
        V_out_b,
    }

    /// <summary>
    /// Fifty entries after none, in five groups of ten (in, four stands, four moves, out), whose
    /// names are looked up as clip names on the vehicle animation. The group number matches
    /// m_vehicleId.
    /// </summary>
    public enum VehicleMotion
    {
        none = 0,
        V1_in,
        V1_s_front,
        V1_s_left,
        V1_s_right,
        V1_s_back,
        V1_m_front,
        V1_m_left,
        V1_m_right,
        V1_m_back,
        V1_out,
        V2_in,
        V2_s_front,
        V2_s_left,
        V2_s_right,
        V2_s_back,
        V2_m_front,
        V2_m_left,
        V2_m_right,
        V2_m_back,
        V2_out,
        V3_in,
        V3_s_front,
        V3_s_left,
        V3_s_right,
        V3_s_back,
        V3_m_front,
        V3_m_left,
        V3_m_right,
        V3_m_back,
        V3_out,
        V4_in,
        V4_s_front,
        V4_s_left,
        V4_s_right,
        V4_s_back,
        V4_m_front,
        V4_m_left,
        V4_m_right,
        V4_m_back,
        V4_out,
        V5_in,
        V5_s_front,
        V5_s_left,
        V5_s_right,
        V5_s_back,
        V5_m_front,
        V5_m_left,
        V5_m_right,
        V5_m_back,
        V5_out,
    }

    /// <summary>
    /// Caches the names once so playback does not call ToString on every request. There are 34
    /// entries, one per BodyMotion value from None (0) to V_out (33), so
    /// PlayAniamtion(BodyMotion.Win) reads index 18, "Win".
    /// </summary>
    public static string[] m_bodyMotionNames = new string[34]
    {
        "None",
        BodyMotion.Stand.ToString(),
        BodyMotion.Stand_sleep.ToString(),
        BodyMotion.Stand_smile.ToString(),
        BodyMotion.Stand_look.ToString(),
        BodyMotion.Stand_front.ToString(),
        BodyMotion.Stand_left.ToString(),
        BodyMotion.Stand_right.ToString(),
        BodyMotion.Stand_back.ToString(),
        BodyMotion.Move_front.ToString(),
        BodyMotion.Move_left.ToString(),
        BodyMotion.Move_right.ToString(),
        BodyMotion.Move_back.ToString(),
        BodyMotion.Jump_front.ToString(),
        BodyMotion.Jump_left.ToString(),
        BodyMotion.Jump_right.ToString(),
        BodyMotion.Jump_back.ToString(),
        BodyMotion.Start.ToString(),
        BodyMotion.Win.ToString(),
        BodyMotion.Revival.ToString(),
        BodyMotion.Shot.ToString(),
        BodyMotion.Dead.ToString(),
        BodyMotion.Balloon_lock.ToString(),
        BodyMotion.Balloon_escape.ToString(),
        BodyMotion.V_in.ToString(),
        BodyMotion.V_stand_f.ToString(),
        BodyMotion.V_stand_l.ToString(),
        BodyMotion.V_stand_r.ToString(),
        BodyMotion.V_stand_b.ToString(),
        BodyMotion.V_move_f.ToString(),
        BodyMotion.V_move_l.ToString(),
        BodyMotion.V_move_r.ToString(),
        BodyMotion.V_move_b.ToString(),
        BodyMotion.V_out.ToString()
    };

    /// <summary>
    /// After Start this holds 28 clips: the eight body move clips at indices 0–7 followed by 20
    /// vehicle move clips. SetMoveAnimationSpeed changes fps on all of them.
    /// </summary>
    List<AnimationStateSM> m_moveAnimationStateSMList = new List<AnimationStateSM>();
    /// <summary>
    /// Each part list holds that part's eight move clips, in the same order as the body's, or is
    /// empty when no part is attached.
    /// </summary>
    List<AnimationStateSM> m_moveAniClipListBodyParts = new List<AnimationStateSM>();
    List<AnimationStateSM> m_moveAniClipListHeadParts = new List<AnimationStateSM>();
    MPlayer _player;
    /// <summary>
    /// Looks up MPlayer on the same GameObject on first use and reuses the cached reference after
    /// that.
    /// </summary>
    MPlayer m_player
    {
        get
        {
            if (_player == null)
                _player = GetComponent<MPlayer>();
            return _player;
        }
    }

    public BoneAnimation m_boneAni_body;
    public BoneAnimation m_boneAni_balloon;
    public BoneAnimation m_boneAni_partboom;
    public BoneAnimation m_boneAni_vehicle;
    public SkinnedMeshRenderer[] m_chracterRenderers;
    public SkinnedMeshRenderer m_partsHeadRenderer;
    public SkinnedMeshRenderer m_partsBodyRenderer;
    public MParts m_bodyParts { get; set; }
    public MParts m_headParts { get; set; }
    public GameObject m_visualObject;

    /// <summary>
    /// Written only by TotalAnimationPlay, after every layer for the motion has been started.
    /// </summary>
    public BodyMotion m_currentMotion { get; private set; }
    
    /// <summary>
    /// The body renderer's first shared material, captured once so that every skin swap passes that
    /// same material to SwapMaterial.
    /// </summary>
    Material origin;

    /// <summary>
    /// Stops every coroutine on this component, including a pending completion callback and a
    /// running avoid blink. A blink stopped this way skips its final reset to white and its
    /// OnEndAvoidEffect call.
    /// </summary>
    public void Clear()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Clears the list first so refilling it when a part is replaced never grows it. Order is back,
    /// front, left, right, then the vehicle-mode back, front, left, right: eight clips.
    /// </summary>
    void AddMoveAniClip(List<AnimationStateSM> list, BoneAnimation boneAnimation)
    {
        list.Clear();
        list.Add(boneAnimation[BodyMotion.Move_back.ToString()]);
        list.Add(boneAnimation[BodyMotion.Move_front.ToString()]);
        list.Add(boneAnimation[BodyMotion.Move_left.ToString()]);
        list.Add(boneAnimation[BodyMotion.Move_right.ToString()]);
        list.Add(boneAnimation[BodyMotion.V_move_b.ToString()]);
        list.Add(boneAnimation[BodyMotion.V_move_f.ToString()]);
        list.Add(boneAnimation[BodyMotion.V_move_l.ToString()]);
        list.Add(boneAnimation[BodyMotion.V_move_r.ToString()]);
        
    }
    /// <summary>
    /// Appends without clearing, so it depends on the AddMoveAniClip call just before it in Start
    /// to have reset the list.
    /// </summary>
    void AddMoveAniClipVehicle()
    {
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V1_m_back.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V1_m_front.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V1_m_left.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V1_m_right.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V2_m_back.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V2_m_front.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V2_m_left.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V2_m_right.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V3_m_back.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V3_m_front.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V3_m_left.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V3_m_right.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V4_m_back.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V4_m_front.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V4_m_left.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V4_m_right.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V5_m_back.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V5_m_front.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V5_m_left.ToString()]);
        m_moveAnimationStateSMList.Add(m_boneAni_vehicle[VehicleMotion.V5_m_right.ToString()]);
    }
    /// <summary>
    /// Body clips must be added before vehicle clips. SyncMoveAniFPS pairs part clips with shared
    /// indices 0–7, and vehicle clips at the front would give parts the wrong rates.
    /// </summary>
    void Start()
    {
        AddMoveAniClip(m_moveAnimationStateSMList, m_boneAni_body);
        AddMoveAniClipVehicle();
    }
    /// <summary>
    /// The last rate applied to the move clips. It starts at 60, so a first call with 60 returns at
    /// once and leaves the clips at their loaded rates.
    /// </summary>
    float _moveAniFPS = 60;
    public void SetMoveAnimationSpeed(float fps)
    {        
        // Skips the three loops when the rate has not changed.
        if (_moveAniFPS == fps) return;
        _moveAniFPS = fps;
        for (int i = 0; i < m_moveAnimationStateSMList.Count; i++)
        {
            m_moveAnimationStateSMList[i].fps = fps;
        }
        
        for (int i = 0; i < m_moveAniClipListBodyParts.Count; i++)
        {
            m_moveAniClipListBodyParts[i].fps = fps;
        }
        for (int i = 0; i < m_moveAniClipListHeadParts.Count; i++)
        {
            m_moveAniClipListHeadParts[i].fps = fps;
        }
    }
    /// <summary>
    /// 0 means no vehicle. Values 1–5 are set by SetVehicle and become the number in vehicle clip
    /// names such as "V2_m_left".
    /// </summary>
    int m_vehicleId = 0;

    // Part move clips are added in the same order as the body move clips at the start of the
    // shared list, so each one takes the fps of its body counterpart.
    private void SyncMoveAniFPS(List<AnimationStateSM> list)
    {
        for (int i = 0; i < list.Count && i < m_moveAnimationStateSMList.Count; i++)
        {
            list[i].fps = m_moveAnimationStateSMList[i].fps;
        }
    }

    public void ChangeMaterial(CharacterColor color)
    {
        // Captured only on the first call, because after a swap the renderer's shared material is
        // no longer the original.
        if (origin == null)
            origin = m_boneAni_body.mRenderer.sharedMaterial;

        // For example, player id 3 with CharacterColor.blue gives
        // "MPrefab/Character/Materials/3/blue".
        string path = string.Format("MPrefab/Character/Materials/{0}/{1}", m_player.m_id, color.ToString());
        Material mat = Resources.Load(path) as Material;

        // A missing resource logs an error and leaves the current material in place.
        if (mat == null)
        {
            Debug.LogError(path + " is invalid character skin!");
            return;
        }
        m_boneAni_body.SwapMaterial(origin, mat);
        
    }

    public void SetPartBody(MParts parts)
    {
        // The old part's bone animation is removed from AnimationManager before its object is
        // destroyed. Destruction is immediate, so the old part is gone before the new one is
        // recorded.
        if(m_bodyParts != null)
        {
            AnimationManager.Instance.RemoveBoneAnimation(m_bodyParts.m_boneAnimation);
            DestroyImmediate(m_bodyParts.gameObject);
            if (UITutorial.Instance != null) UITutorial.Instance.GC();
        }
        m_bodyParts = parts;
        // Reset first so a null part leaves no stale renderer for SetVisible to toggle.
        this.m_partsBodyRenderer = null;
        if (m_bodyParts != null)
        {
            m_partsBodyRenderer = m_bodyParts.GetComponent<SkinnedMeshRenderer>();
            AddMoveAniClip(m_moveAniClipListBodyParts, m_bodyParts.m_boneAnimation);
            // New part clips take the current move fps from the body. The copy is bounded by the
            // shared list's count, so before Start fills it nothing is copied.
            SyncMoveAniFPS(m_moveAniClipListBodyParts);
        }
        else
        {
            // With no part attached its clips are dropped so SetMoveAnimationSpeed no longer
            // touches them.
            m_moveAniClipListBodyParts.Clear();
        }
    }
    /// <summary>
    /// Same replacement sequence as SetPartBody, applied to the head slot and its own clip list and
    /// renderer.
    /// </summary>
    public void SetPartHead(MParts parts)
    {
        if (m_headParts != null)
        {
            AnimationManager.Instance.RemoveBoneAnimation(m_headParts.m_boneAnimation);
            DestroyImmediate(m_headParts.gameObject);
            if (UITutorial.Instance != null) UITutorial.Instance.GC();
        }
        m_headParts = parts;
        this.m_partsHeadRenderer = null;
        if (m_headParts != null)
        {
            m_partsHeadRenderer = m_headParts.GetComponent<SkinnedMeshRenderer>();
            AddMoveAniClip(m_moveAniClipListHeadParts, m_headParts.m_boneAnimation);
            SyncMoveAniFPS(m_moveAniClipListHeadParts);
        }
        else
        {
            m_moveAniClipListHeadParts.Clear();
        }
    }

    public void OnUseBigBomb()
    {
        // While the part-boom object is active, further calls do nothing, so the In clip is not
        // restarted.
        if (m_boneAni_partboom.gameObject.activeSelf) return;
        m_boneAni_partboom.gameObject.SetActive(true);
        m_boneAni_partboom.Play(PartBoomMotion.In.ToString());
    }
    /// <summary>
    /// Only the four stand and four move directions have part-boom counterparts; every other motion
    /// leaves the part-boom clip unchanged.
    /// </summary>
    void PartsBombPlay(BodyMotion motion)
    {
        switch(motion)
        {
            case BodyMotion.Stand_front:
            case BodyMotion.Stand_left:
            case BodyMotion.Stand_right:
            case BodyMotion.Stand_back:
            case BodyMotion.Move_front:
            case BodyMotion.Move_left:
            case BodyMotion.Move_right:
            case BodyMotion.Move_back:
                m_boneAni_partboom.Play(m_bodyMotionNames[(int)motion]);
                break;
        }
    }

    public void SetVisible(bool value)
    {
        // Every renderer in m_chracterRenderers must be non-null. The part renderers are checked
        // because they are null whenever no part is attached.
        for (int i = 0; i < m_chracterRenderers.Length; i++)
            m_chracterRenderers[i].enabled = value;

        if (m_partsBodyRenderer != null)
            m_partsBodyRenderer.enabled = value;

        if (m_partsHeadRenderer != null)
            m_partsHeadRenderer.enabled = value;
    }
    
    /// <summary>
    /// Body, balloon and part-boom layers are always tinted; head and body parts only when
    /// attached.
    /// </summary>
    public void SetMeshColor(Color color)
    {
        m_boneAni_body.SetMeshColor(color);
        m_boneAni_balloon.SetMeshColor(color);
        m_boneAni_partboom.SetMeshColor(color);
        if (m_headParts != null)
            m_headParts.m_boneAnimation.SetMeshColor(color);
        if (m_bodyParts != null)
            m_bodyParts.m_boneAnimation.SetMeshColor(color);
    }

    /// <summary>
    /// White at 40% alpha, used for the translucent half of the avoid blink.
    /// </summary>
    readonly Color hideColor = new Color(1, 1, 1, 0.4f);
    public void OnAvoidEffect()
    {
        StartCoroutine(AvoidEffect());
    }

    IEnumerator AvoidEffect()
    {
        // A blink already in progress is extended rather than stacked: resetting the shared
        // countdown keeps the running loop alive for two more seconds.
        if (m_player.m_avoidEffectDelay > 0)
        {
            m_player.m_avoidEffectDelay = 2.0f;//이펙트가 플레이되고 있는중인경우에는 쿨타임 2초로 리셋
            yield break;
        }

        m_player.m_avoidEffectDelay = 2.0f;
        // The countdown is scaled time subtracted each frame. Time.time % 0.2 switches the color
        // every 0.1 s, e.g. at 1.25 s the remainder 0.05 gives white and at 1.33 s the remainder
        // 0.13 gives hideColor.
        while(m_player.m_avoidEffectDelay > 0)
        {
            m_player.m_avoidEffectDelay -= Time.deltaTime;
            if (Time.time % 0.2f < 0.1f)
                m_player.SetColor(Color.white);
            else
                m_player.SetColor(hideColor);

            yield return null;
        }
        // The character is restored to opaque white before MPlayer is told the effect has ended.
        m_player.SetColor(Color.white);
        m_player.OnEndAvoidEffect();
    }

    /// <summary>
    /// BodyMotion Enum의 애니메이션을 재생합니다.
    /// </summary>
    public void PlayAniamtion(BodyMotion motion, UnityAction onCompleteDelegate)
    {
        string name = m_bodyMotionNames[(int)motion];
        // An unknown motion returns before anything is played, so the current motion and any
        // pending callback stay as they were.
        if (!m_boneAni_body.AnimationClipExists(name))
        {
            Debug.Log("없는 모션입니다. : " + motion);
            return;
        }
        TotalAnimationPlay(motion);

        // Cancels the previous motion's callback so it cannot fire after a newer motion has
        // started.
        if (m_lastIEnumerator != null)
        {
            StopCoroutine(m_lastIEnumerator);            
        }
        // A null callback also clears the stored coroutine so the next call has nothing to stop.
        if (onCompleteDelegate == null)
        {
            m_lastIEnumerator = null;
        }
        else
        {
            m_lastIEnumerator = AnimationCompleteDelegate(name, onCompleteDelegate);
            StartCoroutine(m_lastIEnumerator);
        }
    }
    IEnumerator AnimationCompleteDelegate(string clipName, UnityAction onCompleteDelegate)
    {
        AnimationStateSM anim = m_boneAni_body[clipName];
        // WaitForSeconds uses scaled time. A clip of length 1.0 fires the callback after 1.05 s.
        // The callback is skipped if PlayAniamtion or Clear stops the coroutine first.
        yield return new WaitForSeconds(anim.length + 0.05f);
        onCompleteDelegate();
    }

    void PartsPlay(MParts parts,MDirection.Direction direction, BodyMotion motion)
    {
        // No part attached: nothing to layer, so depth and playback are skipped.
        if (parts == null) 
            return;
        // These motions, together with the stand and V_out group below, are drawn facing the
        // camera regardless of the player's facing. The override changes only this local copy of
        // the direction.
        switch (motion)
        {
            case BodyMotion.Start:
            case BodyMotion.Win:
            case BodyMotion.Revival:
            case BodyMotion.Balloon_escape:            
            case BodyMotion.V_in:            
                direction = MDirection.Direction.Down;
                break;
        }
        switch (motion)
        {
            //앞쪽
            case BodyMotion.Stand:
            case BodyMotion.Stand_sleep:
            case BodyMotion.Stand_smile:
            case BodyMotion.Stand_look:
            case BodyMotion.V_out:
                direction = MDirection.Direction.Down;
                break;
        }

        // Picks the part's configured front/behind flag for the facing. A direction not listed
        // leaves it behind (false).
        bool isFront = false;
        switch (direction)
        {
            case MDirection.Direction.Down: isFront = parts.m_isFrontFront; break;
            case MDirection.Direction.Up: isFront = parts.m_isFrontBack; break;
            case MDirection.Direction.Left: isFront = parts.m_isFrontLeft; break;
            case MDirection.Direction.Right: isFront = parts.m_isFrontRight; break;
        }
        parts.SetDepth(isFront);
        parts.PlayAnimation(m_bodyMotionNames[(int)motion]);
    }
    void TotalAnimationPlay(BodyMotion motion)
    {
        string name = m_bodyMotionNames[(int)motion];
        m_boneAni_body.Play(name);

        // Parts use the player's facing at the moment of the call; a later turn does not update
        // their depth until the next motion is played.
        PartsPlay(m_bodyParts, m_player.m_currentDirection, motion);
        PartsPlay(m_headParts, m_player.m_currentDirection, motion);

        // Balloon motions start the balloon layer and leave the vehicle layer as is. Vehicle
        // motions do the reverse. Every other motion sets both layers to "none".
        switch (motion)
        {
            case BodyMotion.Balloon_lock:
                m_boneAni_balloon.Play(name);
                break;
            case BodyMotion.Balloon_escape:
                m_boneAni_balloon.Play(name);
                break;
            case BodyMotion.Dead:
                m_boneAni_balloon.Play(name);
                break;
            case BodyMotion.V_in:
                // Vehicle clip names are built from m_vehicleId, so SetVehicle must be called
                // before a vehicle motion. For example, id 4 with V_stand_r plays "V4_s_right".
                m_boneAni_vehicle.Play(string.Format("V{0}_in", m_vehicleId));
                break;
            case BodyMotion.V_out:
                m_boneAni_vehicle.Play(string.Format("V{0}_out", m_vehicleId));
                break;
            case BodyMotion.V_stand_f:
                m_boneAni_vehicle.Play(string.Format("V{0}_s_front", m_vehicleId));
                break;
            case BodyMotion.V_stand_l:
                m_boneAni_vehicle.Play(string.Format("V{0}_s_left", m_vehicleId));
                break;
            case BodyMotion.V_stand_r:
                m_boneAni_vehicle.Play(string.Format("V{0}_s_right", m_vehicleId));
                break;
            case BodyMotion.V_stand_b:
                m_boneAni_vehicle.Play(string.Format("V{0}_s_back", m_vehicleId));
                break;
            case BodyMotion.V_move_f:
                m_boneAni_vehicle.Play(string.Format("V{0}_m_front", m_vehicleId));
                break;
            case BodyMotion.V_move_l:
                m_boneAni_vehicle.Play(string.Format("V{0}_m_left", m_vehicleId));
                break;
            case BodyMotion.V_move_r:
                m_boneAni_vehicle.Play(string.Format("V{0}_m_right", m_vehicleId));
                break;
            case BodyMotion.V_move_b:
                m_boneAni_vehicle.Play(string.Format("V{0}_m_back", m_vehicleId));
                break;
            default:
                m_boneAni_vehicle.Play("none");
                m_boneAni_balloon.Play("none");
                break;
        }

        m_currentMotion = motion;
    }

    /// <summary>
    /// Maps each vehicle to the group number used in vehicle clip names. A vehicle not listed here
    /// leaves the previous id in place.
    /// </summary>
    public void SetVehicle(MPlayer.Vehicle vehicle)
    {
        switch (vehicle)
        {
            case MPlayer.Vehicle.NONE:
                m_vehicleId = (int)MCharacterAnimation.VehicleMotion.none;
                break;
            case MPlayer.Vehicle.UFO:
                m_vehicleId = 1;
                break;
            case MPlayer.Vehicle.OWL:
                m_vehicleId = 2;
                break;
            case MPlayer.Vehicle.TUTTLE:
                m_vehicleId = 3;
                break;
            case MPlayer.Vehicle.SUPER_TUTTLE:
                m_vehicleId = 4;
                break;
            case MPlayer.Vehicle.BROKEN_UFO:
                m_vehicleId = 5;
                break;
        }
    }
}
