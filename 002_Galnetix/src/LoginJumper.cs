using System.Collections;
using System.Linq;

using Galnetix;

using MVP;

using UniRx;

using UnityEngine;



public class LoginJumper : MonoBehaviour
{
  public GameObject prefab;
  public UIManager.UILayer deployLayer = UIManager.UILayer.GROUND;

  public enum LoginType
  {
    LOGIN_ISOLATED,
    LOGIN_QQ,
    LOGIN_WECHAT,
  }

  private System.IObservable<string> _getAnyNick()
  {
    // Scheduler.Immediate makes the nickname emit synchronously on subscription.
    return Observable.Return(ModelManager.Instance.GetAnyAutonick(), Scheduler.Immediate);
  }

  IEnumerator Start()
  {
    yield return Galnetix.Bootstrap.WaitForBootup();

    // 이 씬에서 로그인이 된 이후에만 로딩되도록 제어합니다.
    yield return NetworkManager.Instance.LoginOrSignup(NetworkManager.Instance.loginId, true, _getAnyNick).StartAsCoroutine();

    var newInstance = Instantiate(prefab);
    var newComponents = newInstance.GetComponents<MonoBehaviour>();
    // First() throws if the prefab root carries no MonoBehaviour; component order decides which
    // one is deployed.
    UIManager.Instance.Deploy(newComponents.First(), deployLayer);
  }
}
