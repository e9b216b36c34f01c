/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;
namespace GalvaTor
{
    public class Skin4 : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
