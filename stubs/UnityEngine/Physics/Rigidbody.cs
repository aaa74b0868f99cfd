// Stand-in for UnityEngine.Rigidbody and ForceMode: velocity and forces move the object each fixed step; no collision response.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Unity makes angularVelocity and mass public; here both are internal.
        /// </summary>
        internal Vector3 angularVelocity;
        internal float mass = 1f;
        public bool useGravity = true;
        public bool freezeRotation;

        static Rigidbody() => Physics.Hook();

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode);
        }

        // The force at a point off the centre also spins the body (unit inertia).
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            var dv = Change(force, mode);
            velocity += dv;
            angularVelocity += Vector3.Cross(position - transform.position, dv);
        }

        private Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return force * (Time.fixedDeltaTime / mass);
                case ForceMode.Impulse: return force * (1 / mass);
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                default: return force;
            }
        }

        internal void Move(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position = transform.position + velocity * dt;
            // No drag is applied; in Unity the default angular drag of 0.05 slows this spin.
            float w = Shape.Len(angularVelocity);
            if (freezeRotation || w < 1e-6f) return;
            transform.rotation = Quaternion.AngleAxis(w * dt * 57.29578f, angularVelocity * (1 / w)) * transform.rotation;
        }
    }
}
