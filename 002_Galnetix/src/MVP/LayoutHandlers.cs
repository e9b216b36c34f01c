using System.Collections;
using UnityEngine;

namespace MVP
{
	/// <summary>
	/// Runs before a layout is deployed; Deploy waits for every handler under the presenter.
	/// </summary>
	public interface ILayoutBeforeDeployHandler
	{
		IEnumerator OnLayoutBeforeDeploy();
	}

	/// <summary>
	/// Runs after the layout is deployed and before it counts as open. asInstant skips the intro.
	/// </summary>
	public interface ILayoutBeforeOpenHandler
	{
		IEnumerator OnLayoutBeforeOpen(bool asInstant = false);
	}

	/// <summary>
	/// Runs before a layout is removed. asInstant skips the outro.
	/// </summary>
	public interface ILayoutBeforeCloseHandler
	{
		IEnumerator OnLayoutBeforeClose(bool asInstant = false, bool asDestroyImmediate = false);
	}

	/// <summary>
	/// Receives the OnLayoutOpen message that Deploy broadcasts once the layout is open.
	/// </summary>
	public interface ILayoutOpenHandler
	{
		void OnLayoutOpen();
	}

	/// <summary>
	/// Receives the OnLayoutClose message that UIManager broadcasts as the layout is undeployed.
	/// </summary>
	public interface ILayoutCloseHandler
	{
		void OnLayoutClose();
	}

	/// <summary>
	/// A layout that can close itself.
	/// </summary>
	public interface ILayoutClosableHandler
	{
		void Close();
	}

	/// <summary>
	/// A presenter whose before-deploy hooks may cancel the deploy; Deploy resets the flag first.
	/// </summary>
	public interface ILayoutDeployCancellable
	{
		bool IsDeployCancelled { get; set; }
	}

	/// <summary>
	/// Told by UIManager about every layout deployed on the same root.
	/// </summary>
	public interface ILayoutSiblingDeployHandler
	{
		void OnSiblingDeploy(MonoBehaviour presenter);
	}
}
