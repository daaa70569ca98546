using System;
using UnityEngine;

namespace ParticlePlayground
{
	/// <summary>
	/// A container/shell class to hold a bunch of arrays representing one particle per index.
	/// Created mainly because of optimization and speed.
	/// </summary>
	[Serializable]
	public class PlaygroundCache
	{
		/// <summary>
		/// Consists of all the particles' initial size.
		/// </summary>
		[HideInInspector]
		public float[] initialSize;

		/// <summary>
		/// Consists of all the particles' size. Multiply this value with the init size to get current size.
		/// </summary>
		[HideInInspector]
		public float[] size;

		/// <summary>
		/// Consists of all the particles' rotation.
		/// </summary>
		[HideInInspector]
		public float[] rotation;

		/// <summary>
		/// Consists of all the particles' current life.
		/// </summary>
		[HideInInspector]
		public float[] life;

		/// <summary>
		/// A value to subtract from the particle's life per second - this value is not always 1 and is not fixed throughout the entire particles lifetime.
		/// The idea is to be able to set it individually on each particle to allow greater control and to be able to slow down the particle when it has a certain state.
		/// </summary>
		[HideInInspector]
		public float[] lifetimeSubtraction;

		/// <summary>
		/// Consists of all the particles' birthtime.
		/// </summary>
		[HideInInspector]
		public float[] birth;

		/// <summary>
		/// Consists of all the particles' individual birthrate delay - to tell whether this particle is allowed to be reborn (using fall off).
		/// Prevents certain particles being allowed to spawn too soon compared to the falloff.
		/// </summary>
		[HideInInspector]
		public float[] birthDelay;

		/// <summary>
		/// Consists of all the particles' deathtime.
		/// </summary>
		[HideInInspector]
		public float[] death;

		/// <summary>
		/// Consists of all the particles' emission state.
		/// </summary>
		[HideInInspector]
		public bool[] emission;

		/// <summary>
		/// Is the particle rebirthed or not?
		/// </summary>
		[HideInInspector]
		public bool[] rebirth;

		/// <summary>
		/// Consists of all the particles' individual lifetime offset
		/// </summary>
		[HideInInspector]
		public float[] lifetimeOffset;

		/// <summary>
		/// Consists of all the particles' velocity.
		/// </summary>
		[HideInInspector]
		public Vector3[] velocity;

		/// <summary>
		/// A world space initial velocity lock that will be used with an current pulling target to ensure the target pulling won't affect any abrupt initial start (i.e. bursting begins with weird trails etc.)
		/// </summary>
		[HideInInspector]
		public Vector3[] initialVelocity;

		/// <summary>
		/// A local space initial velocity.
		/// </summary>
		[HideInInspector]
		public Vector3[] initialLocalVelocity;

		/// <summary>
		/// Consists of all the particles' position.
		/// </summary>
		[HideInInspector]
		public Vector3[] position;

		/// <summary>
		/// Consists of all the particles' target position.
		/// </summary>
		[HideInInspector]
		public Vector3[] targetPosition;

		/// <summary>
		/// Consists of all the particles' current direction to the target
		/// </summary>
		[HideInInspector]
		public Vector3[] targetDirection;

		/// <summary>
		/// A previous target position to allow offset and local space systems to track position
		/// </summary>
		[HideInInspector]
		public Vector3[] previousTargetPosition;

		/// <summary>
		/// Consists of all the particles' position in the last frame.
		/// </summary>
		[HideInInspector]
		public Vector3[] previousParticlePosition;

		/// <summary>
		/// The particle position at the point of a collision
		/// </summary>
		[HideInInspector]
		public Vector3[] collisionParticlePosition;

		/// <summary>
		/// Value that holds info about the offset to compensate with when using different target modes, particularly local space emitters and targets with always offsets.
		/// </summary>
		[HideInInspector]
		public Vector3[] localSpaceMovementCompensation;

		/// <summary>
		/// The scatter position of each particle
		/// </summary>
		[HideInInspector]
		public Vector3[] scatterPosition;

		/// <summary>
		/// Consists of all the particles initial rotation
		/// </summary>
		[HideInInspector]
		public float[] initialRotation;

		/// <summary>
		/// Consists of all the particles' rotationspeed.
		/// </summary>
		[HideInInspector]
		public float[] rotationSpeed;

		/// <summary>
		/// Consists of all the particles' color.
		/// </summary>
		[HideInInspector]
		public Color32[] color;

		/// <summary>
		/// The color that will be set on the particle by scripting calls through Color/SetColor.
		/// </summary>
		[HideInInspector]
		public Color32[] scriptedColor;

		/// <summary>
		/// Consists of all the particles initial colour
		/// </summary>
		[HideInInspector]
		public Color32[] initialColor;

		/// <summary>
		/// A color id that tells the particles what lifetime id to have
		/// </summary>
		[HideInInspector]
		public int[] lifetimeColorId;

		/// <summary>
		/// Does the particle need to compute force field values?
		/// </summary>
		[HideInInspector]
		public bool[] noForce;

		/// <summary>
		/// True if not born yet
		/// </summary>
		[HideInInspector]
		public bool[] isNonBirthed;

		/// <summary>
		/// True if the particle is in its first loop - some special things like burst will activate these
		/// </summary>
		[HideInInspector]
		public bool[] isFirstLoop;

		/// <summary>
		/// An array of bool values to check if the particle should be allowed to simulate or not
		/// </summary>
		[HideInInspector]
		public bool[] simulate;

		/// <summary>
		/// An entire flag that checks if the particle has been changed by any properties
		/// </summary>
		[HideInInspector]
		public bool[] changedByProperty;

		/// <summary>
		/// Was the particle changed by a color modifier property in simulation?
		/// </summary>
		[HideInInspector]
		public bool[] changedByPropertyColor;

		/// <summary>
		/// Was the particle changed by a color lerp modifier property in simulation?
		/// </summary>
		[HideInInspector]
		public bool[] changedByPropertyColorLerp;

		/// <summary>
		/// Is the color lerp keeping the alpha or not?
		/// </summary>
		[HideInInspector]
		public bool[] changedByPropertyColorKeepAlpha;

		/// <summary>
		/// Was the particle changed by a size modifier property in simulation?
		/// </summary>
		[HideInInspector]
		public bool[] changedByPropertySize;

		/// <summary>
		/// Was the particle changed by a target modifier property in simulation?
		/// </summary>
		[HideInInspector]
		public bool[] changedByPropertyTarget;

		/// <summary>
		/// Was the particle changed by the property to change its lifetime?
		/// </summary>
		[HideInInspector]
		public bool[] changedByPropertyDeath;

		/// <summary>
		/// PropertyTarget id for specifics based down on the array id
		/// </summary>
		[HideInInspector]
		public int[] propertyTarget;

		/// <summary>
		/// TagID to reference the specific target modifier that was set in the Init process
		/// </summary>
		[HideInInspector]
		public int[] propertyId;

		/// <summary>
		/// TagID to reference the specific color modifier that was set in the Init process
		/// </summary>
		[HideInInspector]
		public int[] propertyColorId;

		/// <summary>
		/// TagID to reference the specific manipulator modifier that was set in the Init process
		/// </summary>
		[HideInInspector]
		public int[] manipulatorId;

		/// <summary>
		/// Array of exclusion tag references
		/// </summary>
		[HideInInspector]
		public int[] excludeFromManipulatorId;

		/// <summary>
		/// Is the particle currently masked, causing it not to render
		/// </summary>
		[HideInInspector]
		public bool[] isMasked;

		/// <summary>
		/// How much of a transition we should have. This is used when using alpha masks to get defined partial transitions instead of just either visible or hidden.
		/// </summary>
		[HideInInspector]
		public float[] maskAlpha;

		/// <summary>
		/// Creates a deep copy of this cache
		/// </summary>
		/// <returns></returns>
		public PlaygroundCache Clone()
		{
			// Copies every per-particle array into a new cache. All element types are value types
			// (float, bool, int, Vector3, Color32), so Array.Clone copies the values themselves,
			// and changing the clone never changes this cache or the reverse. Each array keeps its
			// own length; nothing checks that the lengths match. Every array must be non-null,
			// because calling Clone on a null field throws before the new cache is returned. A new
			// per-particle array added to this class has to be added here too, or the clone leaves
			// it null.
			return new PlaygroundCache
			{
				initialSize = this.initialSize.Clone() as float[],
				size = this.size.Clone() as float[],
				life = this.life.Clone() as float[],
				lifetimeSubtraction = this.lifetimeSubtraction.Clone() as float[],
				rotation = this.rotation.Clone() as float[],
				birth = this.birth.Clone() as float[],
				birthDelay = this.birthDelay.Clone() as float[],
				death = this.death.Clone() as float[],
				emission = this.emission.Clone() as bool[],
				rebirth = this.rebirth.Clone() as bool[],
				lifetimeOffset = this.lifetimeOffset.Clone() as float[],
				velocity = this.velocity.Clone() as Vector3[],
				initialVelocity = this.initialVelocity.Clone() as Vector3[],
				initialLocalVelocity = this.initialLocalVelocity.Clone() as Vector3[],
				position = this.position.Clone() as Vector3[],
				targetPosition = this.targetPosition.Clone() as Vector3[],
				targetDirection = this.targetDirection.Clone() as Vector3[],
				previousTargetPosition = this.previousTargetPosition.Clone() as Vector3[],
				previousParticlePosition = this.previousParticlePosition.Clone() as Vector3[],
				collisionParticlePosition = this.collisionParticlePosition.Clone() as Vector3[],
				localSpaceMovementCompensation = this.localSpaceMovementCompensation.Clone() as Vector3[],
				scatterPosition = this.scatterPosition.Clone() as Vector3[],
				initialRotation = this.initialRotation.Clone() as float[],
				rotationSpeed = this.rotationSpeed.Clone() as float[],
				color = this.color.Clone() as Color32[],
				scriptedColor = this.scriptedColor.Clone() as Color32[],
				initialColor = this.initialColor.Clone() as Color32[],
				lifetimeColorId = this.lifetimeColorId.Clone() as int[],
				noForce = this.noForce.Clone() as bool[],
				changedByProperty = this.changedByProperty.Clone() as bool[],
				changedByPropertyColor = this.changedByPropertyColor.Clone() as bool[],
				changedByPropertyColorLerp = this.changedByPropertyColorLerp.Clone() as bool[],
				changedByPropertyColorKeepAlpha = this.changedByPropertyColorKeepAlpha.Clone() as bool[],
				changedByPropertySize = this.changedByPropertySize.Clone() as bool[],
				changedByPropertyTarget = this.changedByPropertyTarget.Clone() as bool[],
				changedByPropertyDeath = this.changedByPropertyDeath.Clone() as bool[],
				propertyTarget = this.propertyTarget.Clone() as int[],
				propertyId = this.propertyId.Clone() as int[],
				excludeFromManipulatorId = this.excludeFromManipulatorId.Clone() as int[],
				propertyColorId = this.propertyColorId.Clone() as int[],
				manipulatorId = this.manipulatorId.Clone() as int[],
				isMasked = this.isMasked.Clone() as bool[],
				maskAlpha = this.maskAlpha.Clone() as float[],
				isNonBirthed = this.isNonBirthed.Clone() as bool[],
				isFirstLoop = this.isFirstLoop.Clone() as bool[],
				simulate = this.simulate.Clone() as bool[],
			};
		}
	}
}
