/*
 * Declares three enums: constant-or-random value choice, two position options, and threading
 * modes.
 */
using UnityEngine;

namespace ParticlePlayground {
	public enum VALUEMETHOD {Constant, RandomBetweenTwoValues};

	public enum VELOCITYBENDINGTYPEC {SourcePosition, ParticleDeltaPosition};

    public enum ThreadMethodLocal { Inherit, NoThreads, OnePerSystem, OneForAll };

}
