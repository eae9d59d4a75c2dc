// Stand-in for UnityEngine.Rigidbody2D (Unity 5): velocity, gravity scale and kinematic state, stepped by
// Physics2D.Step (see Physics2D.cs). No rotation is simulated.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Nothing reads the sleep mode, so no body ever sleeps in this stub; Unity can put a resting
    /// StartAwake body to sleep.
    /// </summary>
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

    public class Rigidbody2D : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_Simulated = true;
        [SerializeField] RigidbodySleepMode2D m_SleepMode = RigidbodySleepMode2D.StartAwake;
        [NonSerialized] Vector2 m_Velocity;

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }
        public RigidbodySleepMode2D sleepMode { get { return m_SleepMode; } set { m_SleepMode = value; } }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        internal bool IsDynamic { get { return !m_IsKinematic && m_Simulated; } }

        // One fixed step: gravity changes the velocity of a dynamic body; the velocity moves the transform.
        internal void Integrate(float dt, Vector2 gravity)
        {
            if (!m_Simulated) return;
            Vector3 p = transform.position;
            if (!m_IsKinematic)
            {
                m_Velocity += gravity * m_GravityScale * dt;
            }
            if (m_Velocity.x != 0f || m_Velocity.y != 0f)
                transform.position = new Vector3(p.x + m_Velocity.x * dt, p.y + m_Velocity.y * dt, p.z);
        }
    }
}
