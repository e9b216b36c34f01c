/*
 * A scene type that declares no members of its own and adds nothing to MVP.SceneBase.
 */
namespace Galnetix
{
  public class AnonymousScene : MVP.SceneBase
  {
  }
}
