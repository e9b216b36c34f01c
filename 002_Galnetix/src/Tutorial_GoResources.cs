/*
 * Loads a texture from Resources twice, once generic and once cast, and unloads the second. It
 * then downloads one through GoResources.DownloadBundle and unloads its bundle once the callback
 * receives a non-null texture.
 */
using UnityEngine;
using Gokit;

public class Tutorial_GoResources : MonoBehaviour
{
    void Start()
    {
        Texture texture;
        if ((texture = Resources.Load<Texture>("HD/avoid")) != null)
        {
            Debug.Log("Step1");
        }

        if ((texture = Resources.Load("HD/avoid") as Texture) != null)
        {
            Resources.UnloadAsset(texture);
            Debug.Log("Step2");
        }


        StartCoroutine(GoResources.DownloadBundle<Texture>("SD/avoid", (Texture asset) =>
        {
            if (asset != null)
            {
                GoResources.UnloadAssetBundle("SD/avoid");
                Debug.Log("Step3");
            }
        }));
    }
}
