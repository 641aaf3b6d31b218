/*
 * Destroys its game object a set number of seconds after it wakes, optionally detaching the
 * children first.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1.0f;


        private void Awake()
        {
            Invoke("DestroyNow", m_TimeOut);
        }


        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                // Detached children become roots, so they outlive the destroyed object.
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}
