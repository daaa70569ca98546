/*
 * Setting enumerations for a particle system: sources, manipulators, sorting, transitions,
 * collisions, events, overflow and turbulence. A delegate type for event-particle callbacks sits
 * alongside them. An uninitialised enum field holds 0, which is the first member listed in each
 * enum, so those first members act as defaults.
 */
using UnityEngine;

namespace ParticlePlayground {
	// Individual transition type
	public enum INDIVIDUALTRANSITIONTYPEC {
		/// <summary>
		/// Inherit, as the first member, is the value of a field left unset.
		/// </summary>
		Inherit,
		Linear,
		EaseIn,
		EaseOut
	};

	// Brush detail
	public enum BRUSHDETAILC {
		Perfect,
		High,
		Medium,
		Low
	};

	// Source
	public enum SOURCEC {
		State,
		Transform,
		WorldObject,
		SkinnedWorldObject,
		Script,
		Paint,
		Projection
	}

	// Manipulator shape
	public enum MANIPULATORSHAPEC {
		Sphere,
		Box
	}

	public enum PIXELMODEC {
		Bilinear,
		Pixel32
	}

	// Sorting type
	public enum SORTINGC {
		/// <summary>
		/// Scrambled is value 0 and so the default sorting.
		/// </summary>
		Scrambled,
		ScrambledLinear,
		Burst,
		Linear,
		Reversed,
		NearestNeighbor,
		NearestNeighborReversed,
		Custom
	}
	
	public enum TARGETSORTINGC {
		Scrambled,
		Linear,
		Reversed
	}

	// Action when particle target has returned
	public enum ONDONE {
		Inactivate,
		Destroy
	}
	
	// Lerp types
	public enum LERPTYPEC {
		PositionColor,
		Position,
		Color
	}
	
	// Transition type
	public enum TRANSITIONTYPEC {
		Linear,
		EaseIn,
		EaseOut
	}
	
	public enum MANIPULATORPROPERTYTYPEC {
		/// <summary>
		/// None is value 0, so a property left unset selects no property.
		/// </summary>
		None,
		Color,
		Velocity,
		AdditiveVelocity,
		Size,
		Target,
		Death,
		Attractor,
		Gravitational,
		Repellent,
		LifetimeColor,
		Vortex,
		MeshTarget,
		SkinnedMeshTarget,
		Turbulence
	}

	public enum MANIPULATORTYPEC {
		/// <summary>
		/// None is 0 here too, so a new manipulator has no type until one is chosen.
		/// </summary>
		None,
		Attractor,
		AttractorGravitational,
		Repellent,
		Property,
		Combined,
		Vortex
	}
	
	public enum MANIPULATORPROPERTYTRANSITIONC {
		None,
		Lerp,
		Linear
	}
	
	public enum COLORSOURCEC {
		Source,
		LifetimeColor,
		LifetimeColors
	}

	public enum PLAYGROUNDORIGINC {
		/// <summary>
		/// The nine anchors run row by row from top-left to bottom-right, giving values 0 to 8.
		/// </summary>
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	// Collision type
	public enum COLLISIONTYPEC {
		/// <summary>
		/// The two values select the 3D or the 2D physics engine for collisions.
		/// </summary>
		Physics3D,
		Physics2D
	}

	// Event types
	public enum EVENTTYPEC {
		Birth,
		Death,
		Collision,
		Time
	}

	// Event inheritance
	public enum EVENTINHERITANCEC {
		User,
		Particle,
		Source
	}

		public enum EVENTBROADCASTC {
		/// <summary>
		/// Both is the third choice, after Target and EventListeners.
		/// </summary>
		Target,
		EventListeners,
		Both
	}
	
	// Playground event particle
	public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);

	// Playground overflow mode
	public enum OVERFLOWMODEC {
		/// <summary>
		/// SourceTransform is the default overflow mode.
		/// </summary>
		SourceTransform,
		World,
		SourcePoint
	}

	// Particle turbulence
	public enum TURBULENCETYPE {
		/// <summary>
		/// None is 0, so turbulence is off unless a type is set.
		/// </summary>
		None,
		Simplex,
		Perlin
	}
}
