/*
 * Lights a number of leading class images equal to a class id, and carries a mailbox-redirect flag
 * that its owner sets.
 */
using UnityEngine;

public class EquipItemDirectPopUpEntity : MonoBehaviour {
    [TransformPath("Image_01", "Image_02", "Image_03", "Image_04", "Image_05", "Image_06")]
    public GameObject[] classImage;

    #region property
    // 우편함으로 보낸 아이템인지
    public bool IsMailRedirected { get; set; }
    #endregion

    private void Init() {
        var max = this.classImage.Length;
        for (int i = 0; i < max; ++i) {
            this.classImage[i].SetActive(false);
        }
    }

    /// <summary>
    /// Init hides every image first. Id 3 lights images 0–2, ids below 1 light none, and ids beyond
    /// the array light all of them.
    /// </summary>
    public void SetClassId(int _id) {
        Init();

        if (_id < 1) return;

        var max = this.classImage.Length;
        for (int i = 0; i < _id; ++i) {
            if (i >= max) break;
            this.classImage[i].SetActive(true);
        }
    }
}
