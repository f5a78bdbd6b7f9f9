using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.TopDownEngine
{
	/// <summary>
	/// This component makes your character surf at the speed defined here while inside water surf zones.
	/// </summary>
	[AddComponentMenu("TopDown Engine/Character/Abilities/Character Surf")]
	public class CharacterSurf : CharacterAbility
	{
        [Header("AutoSurf")]
        /// whether or not surf should auto trigger if you move the joystick far enough
        [Tooltip("whether or not surf should auto trigger if you move the joystick far enough")]
        public bool AutoSurf;

        [Header("Speed")]
        /// the speed of the character when it's surfing
        [Tooltip("the speed of the character when it's surfing")]
        public float SurfSpeed = 16;

        /// the input threshold on the joystick (normalized)
        [Tooltip("the input threshold on the joystick (normalized)")]
        public float AutoSurfThreshold = 0.6f;
            
        /// the name of the corresponding animator parameter
	    protected const string _surfingAnimationParameterName = "Surfing";
        protected int _surfingAnimationParameter;
        protected bool _surfingStarted = false;
        
        /// <summary>
        /// On help box request, we return a string that corresponds to the description of this component
        /// </summary>
        /// <returns></returns>
        public override string HelpBoxText()
        {
            return "This component allows your character to change speed (defined here) when pressing the run button.";
        }
                /// <summary>
                /// Requires a CharacterJump3D on the same GameObject. Jumping is turned off before
                /// SurfStart, so it stays off inside the zone even if SurfStart returns early.
                /// </summary>
                private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("WaterSurf"))
            {
                Debug.Log("IN WATER");
                GetComponent<CharacterJump3D>().AbilityPermitted = false;
                SurfStart();

            }
        }
        /// <summary>
        /// Surfing is stopped before jumping is allowed again.
        /// </summary>
        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("WaterSurf"))
            {
                Debug.Log("EXIT WATER");
                SurfStop();
                GetComponent<CharacterJump3D>().AbilityPermitted = true;
            }
        }

        /// <summary>
        /// Surfing is driven only by the WaterSurf trigger zones, not by button input.
        /// </summary>
        protected override void HandleInput()
        {
            
        }

        /// <summary>
        /// Every frame, we check if we're still surfing or not
        /// </summary>
        public override void ProcessAbility()
		{
			base.ProcessAbility();
            HandleSurfingExit();
        }
        
        /// <summary>
        /// If we're not grounded anymore, we stop surfing
        /// </summary>
        protected virtual void HandleSurfingExit()
        {
            // Leaving the ground while surfing drops the character to Idle. Speed and
            // _surfingStarted are not reset here; only SurfStop restores them.
            if (!_controller.Grounded && _condition.CurrentState == CharacterStates.CharacterConditions.Normal && _movement.CurrentState == CharacterStates.MovementStates.Surfing)
            {
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
                StopFeedbacks();
                StopSfx();
            }
            
            // This also runs outside the Surfing state: while airborne, any in-progress sound and
            // start feedback are stopped every frame.
            if (!_controller.Grounded
                && (_abilityInProgressSfx != null))
            {
                StopFeedbacks();
                StopSfx();
            }
        }

        /// <summary>
        /// Starts surfing
        /// </summary>
        public virtual void SurfStart()
        {
            if (!AbilityAuthorized
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
            {
                Debug.Log("NOT GROUNDED");
                return;
            }

            if (_characterMovement != null)
            {
                // The speed is applied before the state check, so entering a second overlapping
                // zone re-applies SurfSpeed without replaying effects.
                _characterMovement.MovementSpeed = SurfSpeed;
            }

            // Start sounds and feedbacks play only on the change into Surfing, not when the
            // character is already surfing.
            if (_movement.CurrentState != CharacterStates.MovementStates.Surfing)
            {
                PlayAbilityStartSfx();
                PlayAbilityUsedSfx();
                PlayAbilityStartFeedbacks();
                _surfingStarted = true;
            }

            _movement.ChangeState(CharacterStates.MovementStates.Surfing);
        }

        /// <summary>
        /// Stops surfing
        /// </summary>
        public virtual void SurfStop()
        {
            // Without a prior SurfStart this does nothing, so exiting a zone that never started
            // surfing keeps the current speed and state.
            if (_surfingStarted)
            {   if (_characterMovement != null)
                {   
                    Debug.Log("SURF STOP FROM SURF");
                    _characterMovement.ResetSpeed();
                    _movement.ChangeState(CharacterStates.MovementStates.Walking);
                }
                StopFeedbacks();
                StopSfx();
                _surfingStarted = false;
            }
        }

        protected virtual void StopFeedbacks()
        {
            // The stop feedback plays only if the start feedback is still playing, which prevents
            // duplicates when both exit paths run.
            if (_startFeedbackIsPlaying)
            {
                StopStartFeedbacks();
                PlayAbilityStopFeedbacks();
            }
        }

        protected virtual void StopSfx()
        {
            StopAbilityUsedSfx();
            PlayAbilityStopSfx();
        }

        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
		{
			RegisterAnimatorParameter (_surfingAnimationParameterName, AnimatorControllerParameterType.Bool, out _surfingAnimationParameter);
		}
		
		/// <summary>
		/// At the end of the update, we tell the character's animator whether it's surfing or not
		/// </summary>
		public override void UpdateAnimator()
		{
            MMAnimatorExtensions.UpdateAnimatorBool(_animator, _surfingAnimationParameter, (_movement.CurrentState == CharacterStates.MovementStates.Surfing), _character._animatorParameters, _character.RunAnimatorSanityChecks);
        }
	}
}
