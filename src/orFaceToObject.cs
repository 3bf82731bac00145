/*
 * Turns this object every frame to look at m_Transform's position, and can mirror itself
 * horizontally once at start.
 */
namespace Origin
{
    using UnityEngine;

    public class orFaceToObject : MonoBehaviour
    {
        public Transform m_Transform;
        public bool m_IsFlip;
        void Start()
        {
            if (m_Transform == null)
            {
                Debug.LogError("Error: orFaceToObject.m_Transform == null, name:" + this.name);
            }
            if (m_IsFlip)
            {
                // Negating x mirrors the object: a local scale of (1, 1, 1) becomes (-1, 1, 1),
                // applied once rather than every frame.
                Vector3 ls = transform.localScale;
                ls.x *= -1;
                transform.localScale = ls;
            }
        }
        void Update()
        {
            if (!enabled)
            {
                return;
            }
            if (m_Transform != null)
            {
                transform.LookAt(m_Transform.position);
            }
        }
        

    }
}
