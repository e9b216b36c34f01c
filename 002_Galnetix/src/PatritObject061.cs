/*
 * After its Action animation, switches the door colliders off and the new colliders on, then
 * reports completion to the script.
 */
using UnityEngine;

public class PatritObject061 : MAnimationObject 
{
	public GameObject[] m_doorColliders;
	public GameObject[] m_makeColliders;
	
	public override void Action ()
	{
		SoundManager.Instance.PlaySound("event_ef_023");
		PlayAnimation( "Action", OnFinishAction );
	}
	
	void OnFinishAction()
	{
		// Unmarking before the collider swap and remarking afterward lets the map record this
		// space with its new collider type.
		MMapManager.Instance.MarkSpace( this , m_position , false );
		
		for( int i = 0 ; i < m_doorColliders.Length ; i++ )
		{
			m_doorColliders[i].SetActive(false);
		}
		for( int i = 0 ; i < m_makeColliders.Length ; i++ )
		{
			m_makeColliders[i].SetActive(true);
		}
		
		SetColliderType();
		
		MMapManager.Instance.MarkSpace( this , m_position , true );
		
		MScriptManager.Instance.ScriptSpaceActionComplete( this );
	}
}
