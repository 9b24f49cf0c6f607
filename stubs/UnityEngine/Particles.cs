// Stand-in for the Unity engine: ParticleSystem. Nothing is emitted: the system holds its settings and has no
// live particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Color32 startColor { get; set; }
		}

		// Unity's defaults for a new system.
		public float duration { get; set; } = 5f;
		public int maxParticles { get; set; } = 1000;
		public Color startColor { get; set; } = Color.white;
		public int particleCount { get { return 0; } }

		public void Play() { }
		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }
	}
}
