// Stands in for the FXMaker effects library (NsEffectManager, NcAutoDeactive), which no registry
// serves: an effect is a GameObject whose replay is a fresh activation; nothing is drawn.
using UnityEngine;

public static class NsEffectManager
{
    /// <summary>An inactive copy of the effect prefab, ready to be replayed.</summary>
    public static GameObject CreateReplayEffect(GameObject prefab)
    {
        GameObject instance = Object.Instantiate(prefab);
        instance.SetActive(false);
        return instance;
    }

    /// <summary>Nothing to load ahead: there are no textures or meshes behind an effect here.</summary>
    public static void PreloadResource(GameObject effect)
    {
    }

    /// <summary>Plays the effect again from its start.</summary>
    public static void RunReplayEffect(GameObject effect, bool clearOldParticle)
    {
        if (effect == null) return;
        effect.SetActive(false);
        effect.SetActive(true);
    }
}

/// <summary>Deactivates its GameObject once its life time has run out after it was enabled.</summary>
public class NcAutoDeactive : MonoBehaviour
{
    public float m_fLifeTime = 2f;
    private float _enabledAt;

    void OnEnable()
    {
        _enabledAt = Time.time;
    }

    void Update()
    {
        if (Time.time - _enabledAt >= m_fLifeTime) gameObject.SetActive(false);
    }
}
