// Stand-in for SmoothMoves, the 2D bone animation package: a BoneAnimation plays its clips by
// name on its mesh. Clip data is art that these machines lack, so each clip is a blank
// placeholder made on first use: no frames, so it ends as soon as it starts, unless the data
// beside it (the prefab file of the script that holds the BoneAnimation) gives it a frame count.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    /// <summary>A clip's playing state: its frame count and speed give its length.</summary>
    public class AnimationStateSM
    {
        public int totalFrames;
        public float fps = 30f;

        /// <summary>Seconds one play takes at the current fps.</summary>
        public float length
        {
            get { return fps > 0f ? totalFrames / fps : 0f; }
        }
    }

    public class BoneAnimation : MonoBehaviour
    {
        readonly Dictionary<string, AnimationStateSM> _clips = new Dictionary<string, AnimationStateSM>();
        /// <summary>The clips that the prefab's data gives a length: their names, and each one's frame count.</summary>
        public string[] m_clipNames;
        public int[] m_clipFrames;

        public AnimationStateSM this[string clipName]
        {
            get
            {
                AnimationStateSM state;
                if (!_clips.TryGetValue(clipName, out state))
                {
                    _clips[clipName] = state = new AnimationStateSM();
                    int index = m_clipNames == null ? -1 : System.Array.IndexOf(m_clipNames, clipName);
                    if (index >= 0) state.totalFrames = m_clipFrames[index];
                }
                return state;
            }
        }

        /// <summary>The renderer that draws the bones' mesh.</summary>
        public Renderer mRenderer
        {
            get { return GetComponent<Renderer>() ?? gameObject.AddComponent<SkinnedMeshRenderer>(); }
        }

        /// <summary>Every named clip exists, as a blank placeholder.</summary>
        public bool AnimationClipExists(string clipName)
        {
            return !string.IsNullOrEmpty(clipName);
        }

        /// <summary>Starts the clip; a blank clip has no frame to show.</summary>
        public void Play(string clipName)
        {
            _ = this[clipName];
        }

        /// <summary>Tints the whole mesh.</summary>
        public void SetMeshColor(Color color)
        {
            mRenderer.material.color = color;
        }

        /// <summary>Draws with replacement wherever the mesh drew with original.</summary>
        public void SwapMaterial(Material original, Material replacement)
        {
            Renderer renderer = mRenderer;
            if (renderer.sharedMaterial == original)
                renderer.sharedMaterial = replacement;
        }
    }
}
