using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    /// <summary>
    /// This component lets a piglet be carried by the character, and flies it forward for a short time when it's thrown.
    /// </summary>
    [AddComponentMenu("TopDown Engine/Items/PigletMovement")]
    public class PigletMovement : MonoBehaviour
    {
        /// whether the piglet is carried, set by PigletPickup
        public bool attachToPlayer;
        /// whether the carried piglet should be thrown, set by CharacterThrow
        public bool throwStart;

        [Header("Throw")]
        /// the speed of a thrown piglet
        [Tooltip("the speed of a thrown piglet")]
        public float ThrowSpeed = 8;
        /// how long a thrown piglet flies, in seconds
        [Tooltip("how long a thrown piglet flies, in seconds")]
        public float ThrowDuration = 0.5f;

        protected Vector3 _throwDirection;
        protected float _throwTimeLeft;

        /// <summary>
        /// Every frame, we start a throw if one was asked for, and move the piglet while it flies
        /// </summary>
        protected virtual void Update()
        {
            if (throwStart)
            {
                // The piglet leaves its carrier along the carrier's forward direction.
                _throwDirection = transform.parent.forward;
                transform.parent = null;
                attachToPlayer = false;
                throwStart = false;
                _throwTimeLeft = ThrowDuration;
            }
            if (_throwTimeLeft > 0)
            {
                transform.position += _throwDirection * (ThrowSpeed * Time.deltaTime);
                _throwTimeLeft -= Time.deltaTime;
            }
        }
    }
}
