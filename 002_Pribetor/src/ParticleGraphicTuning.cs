/*
 * Fades UI particles together with their canvas groups. The product of the alphas of every
 * CanvasGroup on this object and its parents is recomputed when groups or the hierarchy change;
 * for example, 0.5 and 0.4 give 0.2. Each LateUpdate then sets every live particle's start colour
 * to the system's start colour with that alpha, and this also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class ParticleGraphicTuning : UIBehaviour
{
	ParticleSystem.Particle[] particles;
	ParticleSystem particleSystem;
	Renderer renderer;
	float canvasGroupAlpha = 1;

	void UpdateCanvasGroupAlpha()
	{
		canvasGroupAlpha = 1;
		foreach (var group in GetComponentsInParent<CanvasGroup>())
		{
			canvasGroupAlpha *= group.alpha;
		}
	}

	protected override void Start()
	{
		base.Start();
		particleSystem = GetComponent<ParticleSystem>();
		renderer = GetComponent<Renderer>();
		OnCanvasGroupChanged();
	}

	void LateUpdate()
	{
		if (!particleSystem || !renderer) return;

		// The buffer is reallocated only when it is smaller than maxParticles, so it is reused
		// across frames.
		if (particles == null || particles.Length < particleSystem.maxParticles)
			particles = new ParticleSystem.Particle[particleSystem.maxParticles];

		var color = particleSystem.startColor;
		color.a = canvasGroupAlpha;

		particleSystem.GetParticles(particles);
		for (var i = 0; i < particleSystem.particleCount; i++)
			particles[i].startColor = color;
		particleSystem.SetParticles(particles, particleSystem.particleCount);
	}

	protected override void OnCanvasGroupChanged()
	{
		base.OnCanvasGroupChanged();
		UpdateCanvasGroupAlpha();
	}

	protected override void OnCanvasHierarchyChanged()
	{
		base.OnCanvasHierarchyChanged();
		UpdateCanvasGroupAlpha();
	}
}
