/*
 * Whenever a layout deploys its siblings, this background moves itself to the first sibling slot,
 * so the other UI siblings draw over it.
 */
namespace Galnetix
{
    using MVP;
    using UnityEngine;

    public class SkyBackgroundPresenter : MonoPresenter, ILayoutSiblingDeployHandler
    {
        public void OnSiblingDeploy(MonoBehaviour layoutObject)
        {
            base.transform.SetAsFirstSibling();
        }
    }
}
