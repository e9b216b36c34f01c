/*
 * On start, this waits for the first PVP game state equal to IN_THE_GAME, then loads
 * LadderPlayScene with "MGameScene" arguments, and it also sends four character reserve requests.
 * The state subscription is kept in a CompositeDisposable that OnDestroy disposes, so if the
 * object is destroyed before the state arrives, the scene load never happens.
 */
using System.Linq;

using MVP;

using UniRx;

using UnityEngine;

namespace Galnetix
{
  public class DummyPVPSceneTransitions : MonoBehaviour
  {
    public string transitScene = "MGameScene";

    CompositeDisposable disposables = new CompositeDisposable();

    void Start()
    {
      // First() ends the subscription after one matching state, so the scene load runs at most
      // once.
      var behaviour1 = Singleton<ModelManager>.Instance.PVPGameState.Where( state => state == PVPGameState.IN_THE_GAME ).First().Subscribe( state =>
      {
        Singleton<SceneManager>.Instance.LoadLevel<LadderPlayScene>( new SceneArgs( "MGameScene", false ), null, true );
      } );

      for ( var i = 0; i < 4; i++ )
      {
        Singleton<CharacterManager>.Instance.ObserveReserveCharacter( 1, 67012, 64028 ).Subscribe();
      }

      disposables.Add( behaviour1 );
    }

    void OnDestroy()
    {
      disposables.Dispose();
    }
  }
}
