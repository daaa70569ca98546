/*
 * Enumerations choosing how particle calculations are spread across threads, globally and per
 * component.
 */
using UnityEngine;

namespace ParticlePlayground {
	public enum ThreadMethod {
		NoThreads,
		OnePerSystem,
		OneForAll,
		Automatic
	}

	public enum ThreadMethodComponent {
		InsideParticleCalculation,
		OnePerSystem,
		OneForAll
	}
}
