/*
 * A fading mesh copy of the player, left behind during movement. Init gives it a material based on
 * the player's body material. The owner then sets a mesh and a position and calls Play. After
 * that, LateUpdate blends the tint from the first colour to the last over liveTime and moves the
 * image relative to the player. When its time runs out, it hides itself and hands itself back
 * through the end delegate.
 */
using UnityEngine;

public class MoveAfterImage : MonoBehaviour
{
    private GameObject _gameObject;
    public GameObject m_gameObject
    {
        get
        {
            if (_gameObject == null)
            {
                _gameObject = gameObject;
            }
            return _gameObject;
        }
    }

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

    public MeshRenderer m_meshRenderer;
    public MeshFilter m_meshFilter;
    public MPlayer m_player;

    private float m_liveTime;
    private float m_currentTime;
    private Color m_color;
    private Color m_firstColor;
    private Color m_lastColor;
    private bool m_isMove;
    private bool m_inverseMove;

    public void Init(MPlayer player, Material material)
    {
        m_player = player;
        m_meshRenderer.material = material;
        // Copying from the body material also overwrites the texture, so the next line restores
        // the texture of the material that was passed in.
        m_meshRenderer.material.CopyPropertiesFromMaterial(player.m_boneAni_character.m_boneAni_body.mRenderer.material);
        m_meshRenderer.material.mainTexture = material.mainTexture;
    }

    public void SetMesh(Mesh mesh)
    {
        m_meshFilter.mesh = mesh;
    }

    public void SetPosition(Vector3 position)
    {
        position.z += 0.1f;
        m_transform.position = position;
    }

    public void Play(Color firstColor, Color lastColor, float liveTime, bool isMove, bool inverseMove)
    {
        m_firstColor = firstColor;
        m_lastColor = lastColor;
        m_liveTime = liveTime;
        m_isMove = isMove;
        m_inverseMove = inverseMove;
        m_gameObject.SetActive(true);
        m_meshRenderer.material.SetColor("_TintColor", m_firstColor);
        m_currentTime = 0;
    }

    void LateUpdate()
    {
        m_currentTime += Time.deltaTime;
        if (m_currentTime > m_liveTime)
        {
            EndAnimation();
            return;
        }
        // Uses the fraction of life spent: with liveTime 0.5 and 0.25 s elapsed, the tint is
        // halfway between the two colours.
        m_color = Color.Lerp(m_firstColor, m_lastColor, m_currentTime / m_liveTime);
        m_meshRenderer.material.SetColor("_TintColor", m_color);
        // The offset to the player's visual position. Moving by it times deltaTime each frame
        // makes the image ease toward the player, or away when inverseMove is set.
        Vector3 v = m_player.m_visualObejctTransform.position - m_transform.position;
        // With an unrotated transform, the z step places the image at the player's z plus 0.1
        // minus 0.01 times alpha.
        if (m_isMove)
        {
            if (m_inverseMove)
            {
                m_transform.Translate(new Vector3(-v.x * Time.deltaTime, -v.y * Time.deltaTime, v.z + 0.1f - m_color.a * 0.01f));
            }
            else
            {
                m_transform.Translate(new Vector3(v.x * Time.deltaTime, v.y * Time.deltaTime, v.z + 0.1f - m_color.a * 0.01f));
            }
        }
        else
        {
            m_transform.Translate(new Vector3(0, 0, v.z + 0.1f - m_color.a * 0.01f));
        }
    }

    public delegate void OnEndAnimation(MoveAfterImage moveAfterImage);
    public OnEndAnimation m_onEndAnimation;
    public void SetEndDelegate(OnEndAnimation onEndAnimation)
    {
        m_onEndAnimation = onEndAnimation;
    }
    public void EndAnimation()
    {
        m_gameObject.SetActive(false);
        // The delegate must be set through SetEndDelegate before the first expiry.
        m_onEndAnimation.Invoke(this);
    }
}
