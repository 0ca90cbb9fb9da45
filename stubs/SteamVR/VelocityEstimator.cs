// Stand-in for SteamVR's VelocityEstimator (engine plug-in, not available here): averages the transform's recent velocities.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Valve.VR.InteractionSystem
{
    public class VelocityEstimator : MonoBehaviour
    {
        [SerializeField] int velocityAverageFrames = 5;
        [SerializeField] int angularVelocityAverageFrames = 11;

        Vector3[] velocities = new Vector3[0], angularVelocities = new Vector3[0];
        int samples, run;

        public void BeginEstimatingVelocity()
        {
            velocities = new Vector3[Math.Max(1, velocityAverageFrames)];
            angularVelocities = new Vector3[Math.Max(1, angularVelocityAverageFrames)];
            samples = 0;
            StartCoroutine(Estimate(++run));
        }

        public void FinishEstimatingVelocity() => run++;

        public Vector3 GetVelocityEstimate() => Average(velocities);
        public Vector3 GetAngularVelocityEstimate() => Average(angularVelocities);

        Vector3 Average(Vector3[] ring)
        {
            int n = Math.Min(samples, ring.Length);
            return n == 0 ? Vector3.zero : ring.Take(n).Aggregate(Vector3.zero, (a, b) => a + b) / n;
        }

        IEnumerator Estimate(int id)
        {
            Vector3 position = transform.position;
            Quaternion rotation = transform.rotation;
            yield return null;
            while (id == run)
            {
                float dt = Time.deltaTime;
                if (dt > 0)
                {
                    velocities[samples % velocities.Length] = (transform.position - position) / dt;
                    angularVelocities[samples % angularVelocities.Length] = AxisAngle(transform.rotation * Quaternion.Inverse(rotation)) / dt;
                    samples++;
                }
                position = transform.position;
                rotation = transform.rotation;
                yield return null;
            }
        }

        // Rotation axis times angle in radians (the shorter way round).
        static Vector3 AxisAngle(Quaternion q)
        {
            float sign = q.w < 0 ? -1 : 1, w = Math.Min(1, q.w * sign);
            float s = MathF.Sqrt(1 - w * w);
            if (s < 1e-6f) return Vector3.zero;
            return new Vector3(q.x, q.y, q.z) * (sign * 2 * MathF.Acos(w) / s);
        }
    }
}
