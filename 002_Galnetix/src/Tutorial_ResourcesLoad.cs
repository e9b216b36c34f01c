/*
 * Builds a demo row of prefabs: Start, a coroutine, quits if no iDownloadMaster instance exists,
 * then awaits InstantiateAssets for eight monsters, eight characters and one map set in turn. Each
 * callback stores its instance in the shared field go, which is then parented here and positioned.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_ResourcesLoad : MonoBehaviour {
	GameObject go = null;
	// Use this for initialization
	IEnumerator Start () {
        if (iDownloadMaster.Instance == false)
            yield break;
		
		//instantiate monster
		int level =1;	
		while(level < 9)
		{
			// D3 pads the level to three digits, so level 1 gives MPrefab/Monster/001.
			string rootpath = string.Format("MPrefab/Monster/{0:D3}",level);
			yield return StartCoroutine(iDownloadMaster.Instance.InstantiateAssets((value) =>
			{
				go = value;
			}, rootpath, null));
			
			go.transform.parent = this.gameObject.transform;
			// x = -8 + level*1.6 spaces them out: level 1 sits at -6.4, level 8 at 4.8.
			go.transform.position = new Vector3(-8 + level*1.6f, 1.0f,0);
			

			level++;
		}

		
        //instantiate Character;
        for (int i = 1; i < 9; i++) {

			yield return StartCoroutine(iDownloadMaster.Instance.InstantiateAssets((value) =>
			{
				go = value;
			}, "MPrefab/Character/"+i.ToString(),i.ToString()));
			
            go.transform.parent = this.gameObject.transform;
            go.transform.position = new Vector3(-8 + i*1.6f, -1.0f,0);

        }
		
		//instantiate MapSet
		yield return StartCoroutine(iDownloadMaster.Instance.InstantiateAssets((value) =>
		{
			go = value;
		},"MPrefab/MapSet/Patrit/Object/","010"));
		
		go.transform.parent = this.gameObject.transform;
		go.transform.position = new Vector3(-1, -4.0f,0);
	}
}
