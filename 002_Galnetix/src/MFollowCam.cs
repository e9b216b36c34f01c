/*
 * Moves the camera rig and plays screen effects for the game and its scripts. Each frame Update
 * either follows m_target or, when following is off, heads to a forced point. Every step is
 * clamped so a view of half-size m_orthographicSizeX by m_orthographicSizeY stays inside the area
 * set by SetArea. Position changes go to m_parentTransform, while shakes tween this object's own
 * transform. Forced moves, zooms, shakes, quakes and fades report completion to MScriptManager,
 * and zooms change the half-sizes that clamping and CheckSpace use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class MFollowCam : MonoBehaviour
{
    public Transform m_parentTransform;
    public Image m_fadeImage;

    public delegate void ChangeSpaceArea(int startX, int StartY, int EndX, int EndY);
    /// <summary>
    /// Raised by CheckSpace with the visible tile range, and only when it is called with true.
    /// </summary>
    new public event ChangeSpaceArea m_changeSpaceArea;

    /// <summary>
    /// Half-extents of the view in world units. SetOrthographicSize overwrites both, deriving X
    /// from Y at a 16:9 ratio.
    /// </summary>
    public float m_orthographicSizeX = 9.5f;
    public float m_orthographicSizeY = 5.5f;

    /// <summary>
    /// Maximum distance in world units the rig moves per second toward its target.
    /// </summary>
    public float followSpeed = 15.0f;

    public float minZoomSpeed = 20.0f;
    public float maxZoomSpeed = 40.0f;

    
    public float maxZoomFactor = 0.6f;
                                      
    private static MFollowCam m_instance;
    public static MFollowCam Instance
    {
        get
        {
            return m_instance;
        }
    }

    public MSpace m_target { get; private set; }


    public int m_spaceStartX { get; private set; }
    public int m_spaceStartY { get; private set; }
    public int m_spaceEndX { get; private set; }
    public int m_spaceEndY { get; private set; }

    private Transform _transform;
    public Transform m_transform { get { if (_transform == null) _transform = transform; return _transform; } }

    private GameObject _gameObject;
    public GameObject m_gameObject { get { if (_gameObject == null) _gameObject = gameObject; return _gameObject; } }


    public Camera m_camera;

    /// <summary>
    /// Mirror of the rig's position, compared with m_targetPosition and with the clamped step to
    /// tell when movement has stopped.
    /// </summary>
    private Vector3 m_currentPosition = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// True when tracking m_target; set by SetFollow, SetDefault and the Init game state. ForceMove
    /// refuses to run while it is set.
    /// </summary>
    private bool m_isCanFallow = false;
    private int m_base_startX = 0;
    private int m_base_startY = 0;
    /// <summary>
    /// Area restored by SetDefault; InitCamera replaces the end corner.
    /// </summary>
    private int m_base_endX = 19;
    private int m_base_endY = 11;


    private int m_startX = 0;
    private int m_startY = 0;
    private int m_endX = 0;
    private int m_endY = 0;

    // 강제이동 할때 체크
    private bool m_isForceMoving = false;
    private Vector3 m_targetPosition;

    /// <summary>
    /// Offset added to the target's position by the Vector3 SetTargetPosition overload, letting the
    /// camera follow a point beside the target.
    /// </summary>
    private int followCenterX = 0;
    private int followCenterY = 0;


    private bool m_isZooming = false;
    private bool m_isShaking = false;

    private float m_shakePower = 0.0f;
    private float m_shakeTime = 0.0f;

    protected AbstractGoTween m_shakeTween;
    protected AbstractGoTween m_fadeTween;

    private bool m_isFading = false;

    // ----- Constructor -----

    public MFollowCam()
    {
        m_instance = this;
    }

    // ----- Awake & OnEvent -----

    private void Awake()
    {
        // Seeds the mirror from the rig so the first step starts from where the rig was placed.
        m_currentPosition = m_parentTransform.position;
    }


    private void OnEnable()
    {
        // Subscription happens only if MGameManager exists when this is enabled; OnDisable undoes
        // it.
        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.m_gameStateChangeDelegate += OnChangeGameState;
        }
    }
    private void OnDisable()
    {
        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.m_gameStateChangeDelegate -= OnChangeGameState;
        }
    }

    private void OnChangeGameState(MGameManager.GameState gameState)
    {
        switch (gameState)
        {
            // Only the Init state is handled, and it turns following on.
            case MGameManager.GameState.Init:
                m_isCanFallow = true;
                break;
        }
    }


    // ---------------------------------------------------------------
    // @ Update
    // ---------------------------------------------------------------

    private void Update()
    {
        if (m_isForceMoving)
        {
            // A forced move stays pending while following is on, logging every frame, and resumes
            // once SetFollow turns following off.
            if (!m_isCanFallow)
            {
                MoveForcePosition();
            }
            else
            {
                Debug.Log("케릭터를 따라가는 중입니다. 먼저 따라가기를 풀어주세요");
            }
        }
        else
        {
            if (m_isCanFallow)
            {
                FallowTarget();
            }
        }
    }

    // ---------------------------------------------------------------
    // @ Math
    // ---------------------------------------------------------------

    // 카메라가 보는 영역 X Y 사이즈 
    public void InitCamera(int endX, int endY)
    {
        m_base_endX = endX;
        m_base_endY = endY;
        // SetDefault also cancels any forced move and turns following back on with no offset.
        SetDefault();
    }


    // target 등록 
    public void SetTartget(MSpace target ,  bool isImmediately)
    {
        m_target = target;
        // With isImmediately the rig jumps to the clamped target position; otherwise the next
        // Update moves it at followSpeed. CheckSpace(false) refreshes the visible range without
        // raising the event.
        if (isImmediately)
        {
            // 현재 위치도 세팅.
            Vector3 finalPosition = GetFinalPosition(m_target.m_visualObejctTransform.position);
            m_parentTransform.position = finalPosition;
            m_currentPosition = finalPosition;
        }
        CheckSpace(false);
    }


    // ----- Method -----
    // 초기값 
    public void SetDefault()
    {
        m_isForceMoving = false;
        SetArea(m_base_startX, m_base_startY, m_base_endX, m_base_endY);
        SetFollow(true, 0, 0);
    }


    // 카메라 좌표 
    public void SetTargetPosition(float x, float y)
    {
        // Unlike the Vector3 overload, this one does not add the follow offset.
        m_targetPosition = new Vector3(x, y, 0.0f);
    }

    // 카메라 좌표
    public void SetTargetPosition(Vector3 position)
    {
        m_targetPosition = position;
        m_targetPosition.z = 0.0f;

        m_targetPosition.x += followCenterX;
        m_targetPosition.y += followCenterY;
    }

    // x, y 중앙으로 카메라 이동 
    public void ForceMove(int x, int y)
    {
        if (m_isCanFallow)
        {
            Debug.LogError("케릭터를 따라가는 중입니다. 먼저 따라가기를 풀어주세요");
            return;
        }

        m_isForceMoving = true;
        // Adding 0.5 aims at the tile's centre: ForceMove(3, 4) targets (3.5, 4.5).
        SetTargetPosition(x + 0.5f, y + 0.5f);
    }

    // 따라가기 셋팅 
    public void SetFollow(bool value, int x, int y)
    {
        m_isCanFallow = value;
        followCenterX = x;
        followCenterY = y;
    }

    // 카메라 최도 제한 셋팅 
    public void SetArea(int startX, int startY, int endX, int endY)
    {
        m_startX = startX;
        m_startY = startY;
        m_endX = endX;
        m_endY = endY;
    }

    // 좌표계산 
    private Vector3 GetFinalPosition(Vector3 pos)
    {
        // Clamps so the view stays inside the area. With the default area 0..19 and half-width
        // 9.5, any x below 9.5 becomes 9.5 and any x above 19 - 9.5 = 9.5 becomes 9.5, so x is
        // pinned. When the area is narrower than the view, the upper bound is applied last and
        // wins.
        if (pos.x < m_startX + m_orthographicSizeX)
        {
            pos.x = m_startX + m_orthographicSizeX;
        }
        if (pos.x > m_endX - m_orthographicSizeX)
        {
            pos.x = m_endX - m_orthographicSizeX;
        }

        if (pos.y < m_startY + m_orthographicSizeY)
        {
            pos.y = m_startY + m_orthographicSizeY;
        }
        if (pos.y > m_endY - m_orthographicSizeY)
        {
            pos.y = m_endY - m_orthographicSizeY;
        }

        pos.z = 0.0f;
        return pos;
    }

    // 스페이스 영역
    private void CheckSpace(bool isSendEvent)
    {
        int startX = 0, startY = 0, endX = 0, endY = 0;

        // Floor and ceiling widen the range to whole tiles: centre x 10 with half-width 9.5 gives
        // tiles 0 to 20.
        startX = Mathf.FloorToInt(m_parentTransform.position.x - m_orthographicSizeX);
        startY = Mathf.FloorToInt(m_parentTransform.position.y - m_orthographicSizeY);
        endX = Mathf.CeilToInt(m_parentTransform.position.x + m_orthographicSizeX);
        endY = Mathf.CeilToInt(m_parentTransform.position.y + m_orthographicSizeY);

        // The fields are rewritten, and the event raised, only when some bound changed.
        if (m_spaceStartX != startX || m_spaceStartY != startY || m_spaceEndX != endX || m_spaceEndY != endY)
        {
            m_spaceStartX = startX;
            m_spaceStartY = startY;
            m_spaceEndX = endX;
            m_spaceEndY = endY;

            if (isSendEvent)
            {
                if (m_changeSpaceArea != null)
                {
                    m_changeSpaceArea(m_spaceStartX, m_spaceStartY, m_spaceEndX, m_spaceEndY);
                }
            }
        }
    }

    // ----- Logic -----

    // 캐릭터를 따라가기 
    private void FallowTarget()
    {
        if (m_target == null)
        {
            return;
        }

        SetTargetPosition(m_target.m_visualObejctTransform.position);

        MovePosition();
    }

    // 강제 이동 
    private void MoveForcePosition()
    {
        // MovePosition returns false at the target and also when the clamp or a zero step stops
        // movement, so the move is reported complete even when the target lies out of bounds. The
        // reported coordinates are truncated, so a target of 3.5 is reported as 3.
        if (!MovePosition())
        {
            MScriptManager.Instance.ScriptScreenMoveComplete((int)m_targetPosition.x, (int)m_targetPosition.y);
            m_isForceMoving = false;
        }
    }


    // Vector3.MoveTowards 로 이동  
    private bool MovePosition()
    {
        // Vector3 equality is approximate, and MoveTowards returns the target exactly once it is
        // within one step, so arrival is detected.
        if (m_currentPosition == m_targetPosition)
        {
            return false;
        }

        Vector3 newPosition = Vector3.MoveTowards(m_currentPosition, m_targetPosition, followSpeed * Time.deltaTime);
        // A zero step, as when Time.deltaTime is 0, lands here and ends a forced move at once.
        if (m_currentPosition == newPosition)
        {
            return false;
        }

        Vector3 finalPosition = GetFinalPosition(newPosition);
        // The clamp can hold the rig still even though the target is elsewhere.
        if (m_currentPosition == finalPosition)
        {
            return false;
        }

        m_parentTransform.position = finalPosition;
        m_currentPosition = finalPosition;
        return true;
    }


    // ----------------

    public void CameraZoom(float scale, float time)
    {
        // Only one zoom runs at a time; calls made during a zoom are dropped with no completion
        // report.
        if (m_isZooming)
        {
            Debug.Log("Zoom 연출이 끝나기전에 연출이 호출됬습니다.");
            return;
        }

        m_isZooming = true;
        StartCoroutine(Zoom(scale, time));
    }

    private void SetOrthographicSize(float size)
    {
        m_camera.orthographicSize = size;
        m_orthographicSizeY = size;
        // Y half-size 4.5 gives X half-size 8.0.
        m_orthographicSizeX = size * (16.0f / 9.0f);
    }

    private IEnumerator Zoom(float scale, float time)
    {
        float totalTime = time;
        // Linear rate per second: going from size 5.5 to 4.5 over 1 s gives -1. With time 0 the
        // rate is infinite or NaN but unused, since the loop snaps straight to scale.
        float speed = (scale - m_camera.orthographicSize) / time;

        bool isFinish = false;
        while (!isFinish)
        {
            if (totalTime <= 0.0f)
            {
                // The last step snaps to exactly scale, absorbing the overshoot of frame-sized
                // steps.
                SetOrthographicSize(scale);
                isFinish = true;
            }
            else
            {
                totalTime -= Time.deltaTime;
                SetOrthographicSize(m_camera.orthographicSize + (speed * Time.deltaTime));
                yield return null;
            }
        }

        OnFinishZoom(scale, time);
    }

    private void OnFinishZoom(float scale, float time)
    {
        m_isZooming = false;
        MScriptManager.Instance.ScriptSrceenZoom(scale, time);
    }


    // ----------------

    private void stopRunningTween(ref AbstractGoTween tween)
    {
        // Ends the running tween and drops the reference before a new one is stored.
        if (tween != null)
        {
            tween.complete();
            tween.destroy();
            tween = null;
        }
    }
    public void CameraShake(float power, float time, bool isImportant = true)
    {
        // Shake and quake share m_shakeTween and m_isShaking. An important request replaces
        // whichever is running, and an unimportant one is dropped while either runs.
        if (!isImportant && m_isShaking)
        {
            Debug.LogWarning("쉐이크중에 또다시 중요하지않은 진동 명령이 들어왔습니다!");
            return;
        }

        stopRunningTween(ref m_shakeTween);
        m_isShaking = true;

        m_shakePower = power;
        m_shakeTime = time;

        // Shakes along x only; CameraQueke uses y. m_shakePower and m_shakeTime are kept for the
        // completion report.
        m_shakeTween = Go.to(m_transform, m_shakeTime, new GoTweenConfig().shake(new Vector3(power, 0.0f, 0.0f), GoShakeType.Position, 1, true).onComplete(OnFinishShake));
    }

    public void CameraQueke(float power, float time, bool isImportant = true)
    {
        if (!isImportant && m_isShaking)
        {
            Debug.LogWarning("퀘이크중에 또다시 중요하지않은 진동 명령이 들어왔습니다!");
            return;
        }

        stopRunningTween(ref m_shakeTween);
        m_isShaking = true;

        m_shakePower = power;
        m_shakeTime = time;

        m_shakeTween = Go.to(m_transform, m_shakeTime, new GoTweenConfig().shake(new Vector3(0.0f, power, 0.0f), GoShakeType.Position, 1, true).onComplete(OnFinishQueke));
    }

    private void OnFinishQueke(AbstractGoTween o = null)
    {
        m_isShaking = false;
        MScriptManager.Instance.ScriptScreenQuakeComplete(m_shakePower, m_shakeTime);
    }

    private void OnFinishShake(AbstractGoTween o = null)
    {
        m_isShaking = false;
        MScriptManager.Instance.ScriptScreenShakeComplete(m_shakePower, m_shakeTime);
    }


    // ----------------
    private void OnFinishFadeOut(AbstractGoTween o = null)
    {
        m_isFading = false;
    }


    public void CameraFadeIn(Color color, float time)
    {
        // Fade in and fade out share one flag, so neither can start while the other runs.
        if (m_isFading)
        {
            Debug.LogWarning("Fade 연출이 끝나기전에 연출이 호출됬습니다.");
            return;
        }

        m_isFading = true;
        StartCoroutine(FadeIn(color, time));
    }

    public void CameraFadeOut(Color color, float time)
    {
        if (m_isFading)
        {
            Debug.LogWarning("Fade 연출이 끝나기전에 연출이 호출됬습니다.");
            return;
        }

        m_isFading = true;
        StartCoroutine(FadeOut(color, time));
    }

    private IEnumerator FadeIn(Color baseColor, float time)
    {
        float totalTime = time;

        // Alpha rises from 0 by 1/time per second regardless of baseColor's own alpha; time 2
        // gives 0.5 per second.
        float speed = 1.0f / time;
        Color color = baseColor;
        color.a = 0.0f;

        bool isFinish = false;
        while (!isFinish)
        {
            if (totalTime <= 0.0f)
            {
                SetCameraColor(color);
                isFinish = true;
            }
            else
            {
                totalTime -= Time.deltaTime;
                color.a = color.a + (speed * Time.deltaTime);
                SetCameraColor(color);
                yield return null;
            }
        }

        OnFinishFadeIn(baseColor, time);
    }

    public void SetCameraColor(Color color)
    {
        // Only the overlay image changes; the camera itself is untouched.
        m_fadeImage.color = color;
    }


    private void OnFinishFadeIn(Color color, float time)
    {
        m_isFading = false;
        MScriptManager.Instance.ScriptSrceenFadeIn(color, time);

    }

    private IEnumerator FadeOut(Color baseColor, float time)
    {
        float totalTime = time;

        float speed = 1.0f / time;
        Color color = baseColor;
        // Starts fully opaque and lowers alpha by 1/time per second.
        color.a = 1.0f;

        bool isFinish = false;
        while (!isFinish)
        {
            if (totalTime <= 0.0f)
            {
                SetCameraColor(color);
                isFinish = true;
            }
            else
            {
                totalTime -= Time.deltaTime;
                color.a = color.a - (speed * Time.deltaTime);
                SetCameraColor(color);
                yield return null;
            }
        }

        OnFinishFadeOut(baseColor, time);
    }

    private void OnFinishFadeOut(Color color, float time)
    {
        m_isFading = false;
        MScriptManager.Instance.ScriptSceenFadeOut(color, time);
    }
}
