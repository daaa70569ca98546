/*
 * Plays frame-by-frame animations on a sibling UISprite by swapping its sprite name on a timer.
 * Start fills each SpriteAnimation's name list with the atlas sprites whose names begin with its
 * prefix, sorted. Both Play overloads run Start first if needed and then restart the Run
 * coroutine. Run steps through FrameOrder indices into that list, or through the list itself, once
 * every 1/FPS seconds. Pause and Stop only clear IsPlaying, so Run ends at its next loop check
 * after the current wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SelleTor;

namespace SelleTor.UI{
	
	public class UISpriteAnimationEnhanced : MonoBehaviour
	{
		/// <summary>
		/// Frames per second.
		/// </summary>
		public float FPS;
		public bool PlayOnStart;
		public bool Loop;
		public SpriteAnimation[] Animations;
		public bool IsPlaying { get; private set; }
		[HideInInspector]
		public string CurrentAnimation;
		
		private UISprite _sprite;
		
		private int _animIndex;
		private int _frameIndex;
		private float _frameRate;
		private bool _started;
		
		void Start()
		{
			// Play can call Start before Unity does, and this guard keeps the prefix search from
			// running again and adding each name to SpriteNames twice.
			if(_started)
				return;
			
			_frameRate = 1f / FPS;
			
			_sprite = GetComponent<UISprite>();
			
			//	Populate the SpriteNames arrays
			if(_sprite != null)
			{
				List<UISpriteData> sprites = _sprite.atlas.spriteList;
				
				for (int i = 0; i < Animations.Length; i++) {
					for (int s = 0, n = sprites.Count; s < n; ++s)
					{
						UISpriteData sprite = sprites[s];
						// With prefix "run", names such as "run_2", "run_10" and "runner" all
						// match; sorting then puts "run_10" before "run_2".
						if (sprite.name.StartsWith(Animations[i].SpritePrefix))
						{
							Animations[i].SpriteNames.Add(sprite.name);
						}
					}
					
					Animations[i].SpriteNames.Sort();	
				}
			}
			
			_started = true;
			
			if(PlayOnStart)
			{
				Play();
			}
		}
		
		public void Play(string newAnimation)
		{
			if(!_started)
				Start();
			
			this.StopAllCoroutines();
			
			for(int i = 0; i < Animations.Length; i++)
			{
				// If no entry has this name, _animIndex keeps its old value while CurrentAnimation
				// still takes the new name; with duplicate names, the last match wins.
				if(Animations[i].AnimationName == newAnimation)
					_animIndex = i;
			}
			
			CurrentAnimation = newAnimation;
			_frameIndex = 0;
			
			Play();
		}
		
		public void Play()
		{
			if(!_started)
				Start();
			
			IsPlaying = true;
			
			// A Run still waiting on its frame would go on beside the new one.
			this.StopAllCoroutines();
			StartCoroutine(Run());
		}
		
		public void Pause()
		{
			IsPlaying = false;
		}
		
		public void Stop()
		{
			Pause();
			
			_frameIndex = 0;
		}
		
		public void ResetToBeginning()
		{
			_frameIndex = 0;
		}
		
		IEnumerator Run()
		{
			while(IsPlaying)
			{
				if(Animations[_animIndex].FrameOrder != null && Animations[_animIndex].FrameOrder.Length > 0)
				{
					// FrameOrder entries are indices into the sorted SpriteNames, so {0,2,1} shows
					// names 0, 2 and 1 in turn.
					_sprite.spriteName = Animations[_animIndex].SpriteNames[Animations[_animIndex].FrameOrder[_frameIndex]];
					_frameIndex++;
					
					// When not looping, the last frame stays on screen and _frameIndex is already
					// back at 0, so a later Play starts over.
					if(_frameIndex >= Animations[_animIndex].FrameOrder.Length)
					{
						_frameIndex = 0;
						if(!Loop)
						{
							IsPlaying = false;	
						}
					}	
				}
				else
				{
					_sprite.spriteName = Animations[_animIndex].SpriteNames[_frameIndex];
					_frameIndex++;
				
					if(_frameIndex >= Animations[_animIndex].SpriteNames.Count)
					{
						_frameIndex = 0;
						if(!Loop)
						{
							IsPlaying = false;	
						}
					}
				}
				
				// This reads FPS on every frame rather than using _frameRate, so changing FPS
				// takes effect during playback.
				yield return new WaitForSeconds(1f/FPS);
			}
		}
	}
	
	[System.Serializable]
	public class SpriteAnimation
	{
		public string AnimationName;
		public string SpritePrefix;
		public int[] FrameOrder = null;
		
		[HideInInspector]
		public List<string> SpriteNames = new List<string>();
	}
}
