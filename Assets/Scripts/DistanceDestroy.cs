/*
 * Defines a component whose per-frame Update does nothing.
 */
using UnityEngine;

namespace IxvaLia
{
    class DistanceDestroy : MonoBehaviour
    {
        private void Update() 
        {
        }
    }
}
