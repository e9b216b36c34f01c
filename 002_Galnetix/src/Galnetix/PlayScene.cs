/*
 * A play scene with no behaviour beyond SceneBase.
 */
using MVP;
using UniRx;
using UnityEngine;

namespace Galnetix
{
	public class PlayScene : SceneBase
	{
	}
}
