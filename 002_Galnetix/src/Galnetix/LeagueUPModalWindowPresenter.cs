/*
 * Modal presenter that has no members and derives directly from MonoPresenter.
 */
using UnityEngine;
using MVP;
using UnityEngine.UI;
using TMPro;
using UniRx;

namespace Galnetix
{
	public class LeagueUPModalWindowPresenter : MonoPresenter
	{
	}
}
