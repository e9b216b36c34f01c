/*
 * Shows a ladder rank icon: the background sprite comes from the grade's main_grade, and a number
 * sprite from sub_grade is shown only when sub_grade is above 0. An unknown grade id shows the
 * rank 1 background with no number. The object starts hidden in Awake and is activated on the
 * first SetLadderGrade.
 */
using UnityEngine;
using UnityEngine.UI;
using MVP;

public class UILadderRankIcon : MonoBehaviour {

    [TransformPath(".")]
    public Image background;
    [TransformPath("Number")]
    public Image number;

    GameObject _gameObject;

    /// <summary>
    /// Caches the component's gameObject on first access.
    /// </summary>
    public GameObject m_gameObject { 
        get { if( _gameObject == null ){ _gameObject = gameObject; } return _gameObject; }
    }

    bool _SetVisable;

    bool m_SetVisable {
        // Once true has been stored, later assignments are ignored, so after the first
        // SetLadderGrade the icon stays active; Awake's false deactivates it.
        set { if( !_SetVisable ) m_gameObject.SetActive(_SetVisable = value); }
    }


    void Awake () {
        m_SetVisable = false;
    }


    public void SetLadderGrade( int ladderGradeId ) {
        m_SetVisable = true;

        Galnetix.LadderGradeMaster masterData = null;

        // A grade found in the master table picks sprites by main_grade and sub_grade, for example
        // main_grade 3 with sub_grade 2 loads L_3 with L_num_2.
        if (Singleton<ModelManager>.Instance.LadderGradesMaster.TryGetValue( ladderGradeId , out masterData)) {
            background.gameObject.SetActive(true);
            background.sprite = GalvaTor.Util.m_Instance.Get_Sprite(string.Format( "Icon/LadderRankIcon/L_{0}", masterData.main_grade ) );
            if ( masterData.sub_grade > 0 ) {
                number.gameObject.SetActive(true);
                number.sprite = GalvaTor.Util.m_Instance.Get_Sprite(string.Format("Icon/LadderRankIcon/L_num_{0}", masterData.sub_grade ));
            }
            else {
                number.gameObject.SetActive(false);
            }
        }
        else {
            background.gameObject.SetActive(true);
            background.sprite = GalvaTor.Util.m_Instance.Get_Sprite("Icon/LadderRankIcon/L_1");
            number.gameObject.SetActive(false);
        }
    }
}
