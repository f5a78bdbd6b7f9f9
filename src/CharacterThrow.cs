using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.TopDownEngine
{
    /// <summary>
    /// This component lets your character throw the piglet it carries when the throw button is pressed.
    /// </summary>
    [AddComponentMenu("TopDown Engine/Character/Abilities/Character Throw")]
    public class CharacterThrow : CharacterAbility
    {
        /// <summary>
        /// Every frame, we check if the player has pressed down the button corresponding to the throw action
        /// </summary>
        protected override void HandleInput()
        {
            base.HandleInput();
            if (!AbilityAuthorized
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
            {
                return;
            }
            if (_inputManager.ThrowButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {
                // Expects a PigletMovement on this object or one of its children; PigletPickup
                // puts the piglet there. If no piglet is carried, the lookup returns null and
                // nothing is thrown. This only raises the flag, and PigletMovement performs the throw.
                PigletMovement piglet = GetComponentInChildren<PigletMovement>();
                if (piglet != null)
                {
                    piglet.throwStart = true;
                }
            }
        }

        public override void ProcessAbility()
        {
            
        }


        protected override void InitializeAnimatorParameters()
        {
        }

        public override void UpdateAnimator()
        {
        }
    }
}
