// Stand-in for UnityEngine.Rigidbody2D (Unity 5): velocity, gravity scale, forces and kinematic state, stepped by
// Physics2D.Step (see Physics2D.cs). No rotation is simulated.
using System;

namespace UnityEngine
{
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_Simulated = true;
        [SerializeField] RigidbodySleepMode2D m_SleepMode = RigidbodySleepMode2D.StartAwake;
        [SerializeField] RigidbodyConstraints2D m_Constraints;
        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] Vector2 m_Force;
        [NonSerialized] bool m_HasMoveTarget;
        [NonSerialized] Vector2 m_MoveTarget;

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        [NonSerialized] float m_AngularVelocity;

        public float angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }
        public RigidbodySleepMode2D sleepMode { get { return m_SleepMode; } set { m_SleepMode = value; } }
        public RigidbodyConstraints2D constraints { get { return m_Constraints; } set { m_Constraints = value; } }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) m_Velocity += force / (m_Mass > 0f ? m_Mass : 1f);
            else m_Force += force;
        }

        public void MovePosition(Vector2 position)
        {
            m_HasMoveTarget = true;
            m_MoveTarget = position;
        }

        internal bool IsDynamic { get { return !m_IsKinematic && m_Simulated; } }

        // One fixed step: gravity and forces change the velocity of a dynamic body; the velocity (or a pending
        // MovePosition) moves the transform.
        internal void Integrate(float dt, Vector2 gravity)
        {
            if (!m_Simulated) return;
            Vector3 p = transform.position;
            if (m_HasMoveTarget)
            {
                m_HasMoveTarget = false;
                transform.position = new Vector3(m_MoveTarget.x, m_MoveTarget.y, p.z);
                return;
            }
            if (!m_IsKinematic)
            {
                m_Velocity += (gravity * m_GravityScale + m_Force / (m_Mass > 0f ? m_Mass : 1f)) * dt;
                m_Force = Vector2.zero;
            }
            if ((m_Constraints & RigidbodyConstraints2D.FreezePositionX) != 0) m_Velocity.x = 0f;
            if ((m_Constraints & RigidbodyConstraints2D.FreezePositionY) != 0) m_Velocity.y = 0f;
            if (m_Velocity.x != 0f || m_Velocity.y != 0f)
                transform.position = new Vector3(p.x + m_Velocity.x * dt, p.y + m_Velocity.y * dt, p.z);
        }
    }
}
