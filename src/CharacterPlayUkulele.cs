using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Events;

namespace MoreMountains.TopDownEngine
{
    /// <summary>
    /// This component lets your character play a ukulele song while the corresponding button is held.
    /// While playing, the character can't move.
    /// </summary>
    [AddComponentMenu("TopDown Engine/Character/Abilities/Character PlayUkulele")]
    public class CharacterPlayUkulele : CharacterAbility
    {
        /// the name of the corresponding animator parameter
	    protected const string _playUkuleleAnimationParameterName = "PlayUkulele";
	    protected int _playUkuleleAnimationParameter;
        [SerializeField] private AudioSource ukuleleSong;

        /// <summary>
        /// Every frame, we check if the player has pressed or released the button corresponding to the ukulele action
        /// </summary>
        protected override void HandleInput()
        {
            // base.HandleInput runs first; then presses are ignored unless the ability is
            // authorized and the character is in the Normal condition. A release always goes through.
            base.HandleInput();
            if ((!AbilityAuthorized
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
                && (_inputManager.PlayUkuleleButton.State.CurrentState != MMInput.ButtonStates.ButtonUp))
            {
                return;
            }
            // ButtonDown holds for one frame only, so the song starts once per press, not on every
            // held frame.
            if (_inputManager.PlayUkuleleButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                _movement.ChangeState(CharacterStates.MovementStates.PlayingUkulele);
                // This needs a CharacterMovement on the same GameObject. It is set directly rather
                // than through _characterMovement.
                GetComponent<CharacterMovement>().MovementForbidden = true;

                // The AudioSource is looked up on every press, so a GameObject tagged
                // "UkuleleSource" with an AudioSource must exist in the scene. The serialized
                // field is overwritten each time.
                GameObject ukuleleSource = GameObject.FindWithTag("UkuleleSource");
                ukuleleSong = ukuleleSource.GetComponent<AudioSource>();
                ukuleleSong.Play();
            }
            if (_inputManager.PlayUkuleleButton.State.CurrentState == MMInput.ButtonStates.ButtonUp)
            {
                // Releasing the button frees movement, stops the song and ends the PlayingUkulele state.
                GetComponent<CharacterMovement>().MovementForbidden = false;
                if (_movement.CurrentState == CharacterStates.MovementStates.PlayingUkulele)
                {
                    _movement.ChangeState(CharacterStates.MovementStates.Idle);
                }

                GameObject ukuleleSource = GameObject.FindWithTag("UkuleleSource");
                ukuleleSong = ukuleleSource.GetComponent<AudioSource>();
                ukuleleSong.Stop();
            }
        }

        /// <summary>
        /// Nothing runs here each frame; all of this ability's work happens in HandleInput.
        /// </summary>
        public override void ProcessAbility()
        {
            
        }


        /// <summary>
        /// Adds required animator parameters to the animator parameters list if they exist
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter(_playUkuleleAnimationParameterName, AnimatorControllerParameterType.Bool, out _playUkuleleAnimationParameter);
        }

        /// <summary>
        /// At the end of the update, we tell the character's animator whether it's playing the ukulele or not
        /// </summary>
        public override void UpdateAnimator()
        {
            MMAnimatorExtensions.UpdateAnimatorBool(_animator, _playUkuleleAnimationParameter, (_movement.CurrentState == CharacterStates.MovementStates.PlayingUkulele), _character._animatorParameters, _character.RunAnimatorSanityChecks);
        }
    }
}
