/*
 * Carries the profile id that NeighbourProfilePresenter requests from the server before deploy.
 */
using UnityEngine;
using UnityEngine.UI;
using MVP;

namespace Galnetix
{
	public class NeighbourProfilePresenterArgs : PresenterArgs {
		public string profile_id { get; private set; }
		public NeighbourProfilePresenterArgs(string i_profile_id) {
			profile_id = i_profile_id;
		}
	}
}
