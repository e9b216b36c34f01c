/*
 * Shows a damage number over an MSpace for a set number of seconds. Each frame it converts the
 * space's hit-point position to UI coordinates and moves there. When the time runs out it hides
 * itself and returns to MTalkManager's pool.
 */
using UnityEngine;
using UnityEngine.UI;
public class MHitPoint : MonoBehaviour
{

    private MSpace _space;
    public MSpace m_space
    {
        get
        {
            return _space;
        }
        set
        {
            _space = value;
        }
    }

    public Image_Number m_imageNumber;

    public void ShowMHitPoint(MSpace space, int damage, float time)
    {
        // A dead space gets no number; the instance is pooled at once.
        if (space.m_alive == false)
        {
            RecycleHitPoint();
            return;
        }

        m_space = space;

        m_imageNumber.m_Number = damage;
        m_imageNumber.gameObject.SetActive(true);

        // Schedules the hide-and-pool step; MTalkManager's default duration is 1 second.
        Invoke("RecycleHitPoint", time);

        FollowTarget();
        gameObject.SetActive(true);
    }

    private void RecycleHitPoint()
    {
        m_imageNumber.gameObject.SetActive(false);

        gameObject.SetActive(false);

        MTalkManager.Instance.RecycleHitPoint(this);
    }
    // Update is called once per frame
    void Update()
    {
        FollowTarget();
    }

    void FollowTarget()
    {
        // Converts the world-space hit point to UI space, then zeroes z so the number sits on the
        // UI plane.
        Vector3 vec3 = MGameManager.Instance.GetUIPosition(m_space.m_hitPointPosition);
        vec3.z = 0;

        transform.position = vec3;
    }
}
