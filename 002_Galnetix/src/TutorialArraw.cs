/*
 * Animates a tutorial arrow as a stream of pooled pieces laid from a start point toward an end
 * point. Show derives a direction and starts a coroutine that places a piece every m_moveSpeed
 * seconds, m_gab apart. Pieces come from a pool and return to it through a finish callback set
 * when each piece is created.
 */
using UnityEngine;
using System.Collections;
using Galnetix;
using System.Collections.Generic;
using PririRix;

public class TutorialArraw : MonoBehaviour
{
    RectTransform _rectTransform;

    public RectTransform m_rectTransform
    {
        get
        {
            // The component lookup runs once and is cached; m_gameObject does the same for
            // gameObject.
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            return _rectTransform;
        }
    }

    GameObject _gameObject;

    public GameObject m_gameObject
    {
        get
        {
            if (_gameObject == null)
                _gameObject = gameObject;
            return _gameObject;
        }
    }

    public GameObject m_visualObject;
    public GameObject m_piecePrefab;

    Point2D m_startPoint;

    Point2D m_endPoint;

    public float m_gab;

    public float m_moveSpeed;

    bool m_isPlaying;

    Coroutine m_coroutine; 

    MPool<TuturialArrawPiece> m_arrawPiecePool = new MPool<TuturialArrawPiece>(3);
    
    Vector2 m_currentPosition = new Vector2();

    Vector2 m_directionVector = new Vector2();

    PririRix.MDirection.Direction m_direction = PririRix.MDirection.Direction.None;


    /// <summary>
    /// Reuses a pooled piece when one is available. A null from the pool means a new piece is
    /// instantiated, wired to return via RecycleArrawtPiece, and placed at the origin under the
    /// visual object.
    /// </summary>
    public TuturialArrawPiece GetArrawtPiece()
    {
        TuturialArrawPiece arrawPiece = m_arrawPiecePool.Get();

        if (arrawPiece == null)
        {
            arrawPiece = Instantiate(m_piecePrefab, Vector3.zero, Quaternion.identity).GetComponent<TuturialArrawPiece>();
            arrawPiece.InitFinishDelegate(RecycleArrawtPiece);
            arrawPiece.m_rectTransform.SetParent(m_visualObject.GetComponent<RectTransform>());
            arrawPiece.m_rectTransform.localPosition = Vector3.zero;
        }

        return arrawPiece;
    }

    public void RecycleArrawtPiece(TuturialArrawPiece tuturialArrawPiece)
    {
        m_arrawPiecePool.Add(tuturialArrawPiece);
    }

    public void Show(Point2D startPoint, Point2D endPoint)
    {
        m_startPoint = startPoint;
        m_endPoint = endPoint;

        // The direction is computed before any running loop is stopped. Close leaves these fields
        // alone, so the restarted loop uses the new points.
        m_direction = PririRix.MDirection.GetDirection(m_endPoint - m_startPoint);
        m_directionVector = PririRix.MDirection.GetVector(m_direction);

        if (m_isPlaying)
        {
            Close();
        }

        m_isPlaying = true;

        m_coroutine = StartCoroutine(AnimationStart());
    }
    public void Close()
    {
        if (m_coroutine != null)
            StopCoroutine(m_coroutine);
        m_coroutine = null;
        m_isPlaying = false;
    }

	
    IEnumerator AnimationStart()
    {
        ResetPosition();

        while (true)
        {
            if (IsArrived())
            {
                // With a step of (1, 0), gab 1, start (0, 0) and end (3, 0), pieces land at x 0,
                // 1, 2 and 3. Then x 4 is past the end, so placement restarts at 0.
                ResetPosition();
            }

            TuturialArrawPiece piece = GetArrawtPiece();

            // The x scale takes the direction's x component, which mirrors the piece when that
            // component is negative.
            piece.m_rectTransform.localScale = new Vector3(m_directionVector.x, 1, 1);
            piece.SetPosition(m_currentPosition);
            m_currentPosition += m_directionVector * m_gab;

            yield return new WaitForSeconds(m_moveSpeed);
        }
    }

    void ResetPosition()
    {
        m_currentPosition.Set(m_startPoint.X, m_startPoint.Y);
    }

    bool IsArrived()
    {
        // Only Right and Left are checked. Any other direction returns false, so the position
        // keeps advancing without a reset.
        switch (m_direction)
        {
            case PririRix.MDirection.Direction.Right:
                if (m_currentPosition.x > m_endPoint.X)
                    return true;
                return false;

            case PririRix.MDirection.Direction.Left:
                if (m_currentPosition.x < m_endPoint.X)
                    return true;
                return false;
        }

        return false;
    }
}
