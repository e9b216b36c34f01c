/*
 * Debug panel that steps the main camera's orthographic size by 0.1, resets it to 4.5 and shows
 * the camera's actual size to one decimal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour 
{
	public Text m_scaleText = null;
	
	public float m_cameraScale = 4.5f;
	public float m_oneSize = 0.1f;
	
	public void OnClickPlus()
	{
		// The step starts from this field, so a size changed elsewhere is overwritten on the next
		// click.
		m_cameraScale += m_oneSize;
		UpdateCameraScale();
	}
	
	public void OnClickMinus()
	{
		m_cameraScale -= m_oneSize;
		UpdateCameraScale();
	}
	
	public void OnClickDefault()
	{
		m_cameraScale = 4.5f;
		UpdateCameraScale();
	}
	
	private void UpdateCameraScale()
	{
        MGameManager.Instance.m_mainCamera.orthographicSize = m_cameraScale;
	}
	
	void Update()
	{
        m_scaleText.text = string.Format("{0:F1}", MGameManager.Instance.m_mainCamera.orthographicSize);
	}
}
