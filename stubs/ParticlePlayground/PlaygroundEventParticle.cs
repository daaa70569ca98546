// Stand-in for Particle Playground's PlaygroundEventParticle, named by the OnPlaygroundParticle delegate.
namespace ParticlePlayground
{
	public class PlaygroundEventParticle
	{
	}
}
