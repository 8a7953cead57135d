// Stand-in for Cinemachine (namespace Cinemachine): a plain stand-in. The components hold their
// settings (follow target, bounding shape, brain on or off); no camera is moved by them.
using UnityEngine;

namespace Cinemachine
{
    /// <summary>Drives the camera from the virtual cameras while enabled; here it only holds enabled.</summary>
    public class CinemachineBrain : MonoBehaviour { }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_Follow;

        /// <summary>A pipeline component of this camera: found on its object or a child.</summary>
        public T GetCinemachineComponent<T>() where T : Component => GetComponentInChildren<T>();
    }

    /// <summary>The body stage that frames the follow target.</summary>
    public class CinemachineFramingTransposer : MonoBehaviour
    {
        /// <summary>Where the owning virtual camera's follow target is (its own position without one).</summary>
        public Vector3 FollowTargetPosition
        {
            get
            {
                var vcam = GetComponentInParent<CinemachineVirtualCamera>();
                Transform target = vcam != null ? vcam.m_Follow : null;
                return target != null ? target.position : transform.position;
            }
        }
    }

    /// <summary>Keeps the camera inside a 2D shape; here it holds the shape.</summary>
    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;

        /// <summary>Forgets the cached outline of the shape; there is none to forget here.</summary>
        public void InvalidatePathCache() { }
    }
}
