/*
 * Empty base type for arguments handed to presenters and scenes.
 */
using UniRx;
using UnityEngine;

namespace MVP
{
    public class PresenterArgs
    {
        public PresenterArgs()
        {
        }
    }
}
