/*
 * Leaves afterimages and a trail particle behind a moving player. Init loads the player's meshes
 * and picks a material. While the component is enabled, a coroutine wakes every m_makeTime
 * seconds. If the player is moving, visible, on foot and not a ghost, it takes an afterimage from
 * a pool or creates one, sets its mesh by facing direction and its colours, and plays the
 * particle. Each afterimage returns itself to the pool through RecycleImage when its life ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PririRix;
public class MoveEffect : MonoBehaviour
{
    public GameObject m_moveParticlePrafab;


    private MoveParticle m_moveParticle;


    public List<Color> m_firstColors = new List<Color>();
    public List<Color> m_lastColors = new List<Color>();
    private int m_colorIndex = 0;
    public MPlayer m_player;
    public int m_materialID;
    private Material m_material;
    public float m_makeTime;
    public float m_liveTime;
    public bool m_isMove;
    public bool m_inverseMove;

    private Transform _transform;
    public Transform m_transform
    {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            return _transform;
        }
    }

    public void Init(MPlayer player)
    {
        m_player = player;
        // Meshes are indexed later by the integer value of the player's direction, so their loaded
        // order must follow that enumeration.
        m_meshs = Resources.LoadAll<Mesh>(string.Format("MPrefab/MoveEffect/Mesh/{0}", m_player.m_id));
        // ID 8001 reuses the body renderer's shared material instead of loading one.
        if (m_materialID == 8001)
        {
            m_material = player.m_boneAni_character.m_boneAni_body.mRenderer.sharedMaterial;
        }
        else
        {
            m_material = Resources.Load<Material>(string.Format("MPrefab/MoveEffect/Material/{0}/{1}", m_player.m_id, m_materialID));
        }
    }

    private MPool<MoveAfterImage> m_moveAfterImagePool = new MPool<MoveAfterImage>(10);
    public Dictionary<MDirection.Direction, Mesh> m_directionMesh = new Dictionary<MDirection.Direction, Mesh>();
    private Mesh[] m_meshs;

    public void Reset()
    {
        m_moveAfterImagePool.Clear();
    }

    IEnumerator MakeShaShaShak()
    {
        while (true)
        {
            yield return new WaitForSeconds(m_makeTime);
            if (m_player.m_currentState != MUnit.State.Move)
            {
                continue;
            }
            if (m_player.m_visibleLevel <= 0)
            {
                continue;
            }
            if (m_player.m_currentVehicle != MPlayer.Vehicle.NONE)
            {
                continue;
            }
            if (m_player.m_isGhost)
            {
                continue;
            }
            MakeMoveEffectImage();
            MakeMoveParticle();
        }
    }

    private void MakeMoveEffectImage()
    {
        MoveAfterImage moveAfterImage = m_moveAfterImagePool.Get();
        // When Get returns null, a new instance is made, initialised once and set to return
        // itself. Pooled instances keep the material from that first Init.
        if (moveAfterImage == null)
        {
            moveAfterImage = ((GameObject)Instantiate(Resources.Load("MPrefab/MoveEffect/MoveAfterImage"), Vector3.zero, Quaternion.identity)).GetComponent<MoveAfterImage>();
            moveAfterImage.Init(m_player, m_material);
            moveAfterImage.SetEndDelegate(RecycleImage);
        }
        moveAfterImage.SetMesh(m_meshs[(int)m_player.m_currentDirection]);
        moveAfterImage.SetPosition(m_player.m_visualObejctTransform.position);
        moveAfterImage.Play(m_firstColors[m_colorIndex], m_lastColors[m_colorIndex], m_liveTime, m_isMove, m_inverseMove);

        // Cycles through the colour pairs; with three first colours the index goes 0, 1, 2, 0.
        // m_lastColors needs at least as many entries.
        m_colorIndex++;
        if (m_colorIndex >= m_firstColors.Count)
        {
            m_colorIndex = 0;
        }
    }

    private void MakeMoveParticle()
    {
        if (m_moveParticlePrafab == null)
        {
            return;
        }
        // Only one particle object is created, and it is reused for every spawn.
        if (m_moveParticle == null)
        {
            m_moveParticle = Instantiate(m_moveParticlePrafab, Vector3.zero, Quaternion.identity).GetComponent<MoveParticle>();
            m_moveParticle.Init(m_player);
        }
        m_moveParticle.Play(m_player.m_currentDirection, m_liveTime);
    }

    /// <summary>
    /// 애니메이션이 끝난 오브젝트를 회수한다.
    /// </summary>
    /// <param name="moveAfterImage"></param>
    private void RecycleImage(MoveAfterImage moveAfterImage)
    {
        m_moveAfterImagePool.Add(moveAfterImage);
    }

    void OnEnable()
    {
        // Started by name because StopCoroutine with a string stops only coroutines started by
        // that same string form.
        StartCoroutine("MakeShaShaShak");
    }

    void OnDisable()
    {
        StopCoroutine("MakeShaShaShak");
    }
}
