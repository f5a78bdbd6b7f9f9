// Stand-in for the MoreMountains tools and feedbacks, the TopDown Engine and TextMeshPro: only the
// members that src/ and example/ call, with no physics, sound output or editor.
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.Feedbacks;

namespace MoreMountains.Tools
{
    public class MMStateMachine<T>
    {
        public T CurrentState { get; private set; }
        /// <summary>
        /// ChangeState here only stores the new value, while MoreMountains' MMStateMachine also
        /// keeps the previous state and can raise a state-change event.
        /// </summary>
        public void ChangeState(T newState) => CurrentState = newState;
    }

    public static class MMInput
    {
        public enum ButtonStates { Off, ButtonDown, ButtonPressed, ButtonUp }

        public class Button
        {
            public MMStateMachine<ButtonStates> State = new();
        }
    }

    public static class MMAnimatorExtensions
    {
        /// <summary>Sets the bool if there is an animator; with sanity checks, only a registered parameter.</summary>
        public static void UpdateAnimatorBool(Animator animator, int parameter, bool value, HashSet<int> parameters, bool performSanityCheck)
        {
            if (animator != null && (!performSanityCheck || parameters.Contains(parameter)))
            {
                animator.SetBool(parameter, value);
            }
        }
    }
}

namespace MoreMountains.Feedbacks
{
    public class MMFeedbacks
    {
        public bool IsPlaying { get; private set; }
        public void PlayFeedbacks() => IsPlaying = true;
        public void StopFeedbacks() => IsPlaying = false;
    }
}

namespace MoreMountains.TopDownEngine
{
    public static class CharacterStates
    {
        public enum CharacterConditions { Normal, Frozen }
        public enum MovementStates { Idle, Walking, Surfing, PlayingUkulele }
    }

    public class Character : MonoBehaviour
    {
        public MMStateMachine<CharacterStates.MovementStates> MovementState = new();
        public MMStateMachine<CharacterStates.CharacterConditions> ConditionState = new();
        public HashSet<int> _animatorParameters = new();
        public bool RunAnimatorSanityChecks = true;

        /// <summary>Runs every ability's input, then every ability, then every animator update.</summary>
        protected virtual void Update()
        {
            var abilities = gameObject.components.OfType<CharacterAbility>().ToList();
            abilities.ForEach(ability => ability.HandleInput());
            abilities.ForEach(ability => ability.ProcessAbility());
            abilities.ForEach(ability => ability.UpdateAnimator());
        }
    }

    public class CharacterAbility : MonoBehaviour
    {
        public bool AbilityPermitted = true;
        public MMFeedbacks AbilityStartFeedbacks = new();
        /// <summary>
        /// Only AbilityPermitted is checked here, while the TopDown Engine's AbilityAuthorized also
        /// weighs the character's blocking movement and condition states.
        /// </summary>
        public bool AbilityAuthorized => AbilityPermitted;

        protected Character _character;
        protected TopDownController _controller;
        protected CharacterMovement _characterMovement;
        protected InputManager _inputManager;
        protected Animator _animator;
        protected MMStateMachine<CharacterStates.MovementStates> _movement;
        protected MMStateMachine<CharacterStates.CharacterConditions> _condition;
        protected AudioSource _abilityInProgressSfx;
        protected bool _startFeedbackIsPlaying => AbilityStartFeedbacks.IsPlaying;

        protected virtual void Start()
        {
            _character = GetComponent<Character>();
            _controller = GetComponent<TopDownController>();
            _characterMovement = GetComponent<CharacterMovement>();
            _inputManager = GetComponent<InputManager>();
            _animator = GetComponent<Animator>();
            _movement = _character.MovementState;
            _condition = _character.ConditionState;
            InitializeAnimatorParameters();
        }

        public virtual string HelpBoxText() => "";
        protected internal virtual void HandleInput() { }
        public virtual void ProcessAbility() { }
        protected virtual void InitializeAnimatorParameters() { }
        public virtual void UpdateAnimator() { }

        protected virtual void RegisterAnimatorParameter(string name, AnimatorControllerParameterType type, out int parameter)
        {
            parameter = Animator.StringToHash(name);
            // Here any name is registered whenever an animator exists, while the TopDown Engine
            // registers a parameter only if the animator has one of that name and type.
            if (_animator != null)
            {
                _character._animatorParameters.Add(parameter);
            }
        }

        protected virtual void PlayAbilityUsedSfx()
        {
            _abilityInProgressSfx = new AudioSource();
            _abilityInProgressSfx.Play();
        }

        protected virtual void StopAbilityUsedSfx()
        {
            _abilityInProgressSfx?.Stop();
            _abilityInProgressSfx = null;
        }

        protected virtual void PlayAbilityStartFeedbacks() => AbilityStartFeedbacks.PlayFeedbacks();
        protected virtual void StopStartFeedbacks() => AbilityStartFeedbacks.StopFeedbacks();

        // One-shot sounds and the stop feedback: there is no device to play them on.
        protected virtual void PlayAbilityStartSfx() { }
        protected virtual void PlayAbilityStopSfx() { }
        protected virtual void PlayAbilityStopFeedbacks() { }
    }

    public class CharacterMovement : CharacterAbility
    {
        public float WalkSpeed = 6;
        public float MovementSpeed;
        public bool MovementForbidden;

        protected override void Start()
        {
            base.Start();
            ResetSpeed();
        }

        public virtual void ResetSpeed() => MovementSpeed = WalkSpeed;
    }

    public class CharacterJump3D : CharacterAbility { }

    public class TopDownController : MonoBehaviour
    {
        public bool Grounded = true;
    }

    public class InputManager : MonoBehaviour
    {
        public MMInput.Button PlayUkuleleButton = new(), ThrowButton = new();

        /// <summary>After each frame a press becomes held and a release becomes off: each lasts one frame.</summary>
        protected virtual void LateUpdate()
        {
            foreach (var button in new[] { PlayUkuleleButton, ThrowButton })
            {
                if (button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
                {
                    button.State.ChangeState(MMInput.ButtonStates.ButtonPressed);
                }
                else if (button.State.CurrentState == MMInput.ButtonStates.ButtonUp)
                {
                    button.State.ChangeState(MMInput.ButtonStates.Off);
                }
            }
        }
    }

    public class PickableItem : MonoBehaviour
    {
        protected virtual void OnTriggerEnter(Collider collider) => Pick(collider.gameObject);
        protected virtual void Pick(GameObject picker) { }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
