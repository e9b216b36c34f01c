using UnityEngine;
using MVP;

namespace GalvaTor
{
    /// <summary>
    /// 코루틴 디스패처 오브젝트.
    /// </summary>
    public class CoroutineDispatcher : MonoSingleton<CoroutineDispatcher>
    {
    }
}
