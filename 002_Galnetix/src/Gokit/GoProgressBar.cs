using UnityEngine;
using UnityEngine.UI;

namespace Gokit
{
    /// <summary>
    /// The patch and scene-load progress bar: the name of what is loading and how far it is, 0 to
    /// 1. Show makes one from the "GoProgressBar" prefab in Resources, Hide destroys it.
    /// </summary>
    public class GoProgressBar : MonoBehaviour
    {
        public Text Label;
        public Slider Bar;

        public static GoProgressBar Show()
        {
            var progressBar = Instantiate(Resources.Load<GameObject>("GoProgressBar")).GetComponent<GoProgressBar>();
            progressBar.transform.name = "GoProgressBar";
            progressBar.UpdateLoadingProgress(string.Empty, 0);
            return progressBar;
        }

        public void Hide()
        {
            Destroy(gameObject);
        }

        public void UpdateLoadingProgress(string name, float progress)
        {
            if (Label != null) Label.text = name;
            if (Bar != null) Bar.value = Mathf.Clamp01(progress);
        }
    }
}
