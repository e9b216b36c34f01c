/*
 * Creates a replayable copy of each non-null prefab in effectList at Start and preloads its
 * resources, then draws one bottom-row button per entry that reruns that copy with old particles
 * cleared. Copies share the prefab's index in a ten-slot array.
 */
using UnityEngine;
public class MainRecycle : MonoBehaviour {

	public GameObject[] effectList;
	private GameObject m_TargetPrefab = null;
	private GameObject[] m_InstanceObj = new GameObject[10];

	void Start () 
	{
		for( int i =0, icnt = this.effectList.Length; i < icnt; i++ )
		{
			if ( null == this.effectList[i] ) continue;

			this.CreateEffect(this.effectList[i], i);
		} // for
	}

	void OnGUI () 
	{
		for( int i = 0, icnt = this.effectList.Length; i<icnt; i++ )
		{
			if ( null == this.effectList[i] ) continue;

			if ( GUI.Button( this.GetButtonRect(i), this.effectList[i].name ) ) 
			{
				this.Replay( this.m_InstanceObj[i], true );
			}
		} // for
	}

	void CreateEffect( GameObject go, int index )
	{
		if ( null == go ) return;

		this.m_InstanceObj[index] = NsEffectManager.CreateReplayEffect(go);
		NsEffectManager.PreloadResource( this.m_InstanceObj[index] );
	}

	void Replay( GameObject obj, bool bClearOldParticle )
	{
		NsEffectManager.RunReplayEffect( obj, bClearOldParticle );
	}

	/// <summary>
	/// Integer division: at 800x600, index 0 sits at (700, 540) and index 1 at (600, 540), each 100
	/// by 60.
	/// </summary>
	public Rect GetButtonRect(int nIndex)
	{
		return new Rect(
			(Screen.width - (Screen.width/8)*(nIndex+1) ),
			Screen.height - (Screen.height/10),
			Screen.width/8,
			Screen.height/10 );
	}
}
