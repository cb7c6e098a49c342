using UnityEngine;
using MoreMountains.Tools;


public class ParticleSeek : MonoBehaviour
{
    public Transform target;
    private ParticleSystem ps;
    private bool isMove;
    // Force multiplier - adjust as required
    public float force = 5f;

    /// <summary>
    /// emissionRate only chooses the start size (up to 10 gives 0.5, 11 to 20 gives 0.75, above
    /// gives 1.0); the burst always emits 5.
    /// </summary>
    public void StartMoving(Transform _target, int emissionRate = 1)
    {
        target = _target;
        ps = GetComponent<ParticleSystem>();
        var main = ps.main;
        if (emissionRate <= 10)
            main.startSize = 0.5f;
        else if (emissionRate > 10 && emissionRate <= 20)
            main.startSize = 0.75f;
        else main.startSize = 1.0f;

        emissionRate = 5;
        var arrayBurst = new ParticleSystem.Burst[]
        {
            new ParticleSystem.Burst(0.0f, (short)(emissionRate))
        };
        // LateUpdate does nothing until this is set, so ps and target are assigned before they are
        // read.
        isMove = true;
        var em = ps.emission;
        em.SetBursts(arrayBurst);
    }

    void LateUpdate()
    {
        if (!isMove)
            return;
        // We'll need an array of particles of a length equal to the amount of particles currently alive.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
        // Populate the array with particle data
        ps.GetParticles(particles);
        // Iterate through each particle . . . .
        for (var i = 0; i < particles.Length; i++)
        {
            // . . . and for each one, get its current data
            ParticleSystem.Particle particle = particles[i];
            // Workout the particle's position in world space
            Vector3 particlePosition = transform.TransformPoint(particle.position);
            // Workout the direction from the particle to the target
            Vector3 dirToTarget = (target.position - particlePosition).normalized;
            // Calculate a force to add based on the direction, the multiplier and the frame time
            Vector3 addForce = dirToTarget * force * Time.deltaTime;
            // Increment the particle's velocity based on the force calculated
            particle.velocity += addForce;
            // Write the modified particle back into the array
            particles[i] = particle;
        }
        // Apply the particle changes to the particle system
        ps.SetParticles(particles, particles.Length);
    }
}
