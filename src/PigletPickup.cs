using UnityEngine;
using MoreMountains.Feedbacks;

namespace MoreMountains.TopDownEngine
{
    /// <summary>
    /// A pickable piglet that attaches itself to the character picking it up
    /// </summary>
    [AddComponentMenu("TopDown Engine/Items/PigletPickup")]
    public class PigletPickup : PickableItem 
	{
		/// if this is true, only player characters can pick this up
		[Tooltip("if this is true, only player characters can pick this up")]
		public bool OnlyForPlayerCharacter = true;

        /// <summary>
        /// Attaches the piglet to the picker
        /// </summary>
        /// <param name="picker">Picker.</param>
        protected override void Pick(GameObject picker)
        {
            // Parenting keeps the piglet's world position and then moves it with the picker. It
            // also makes CharacterThrow find the piglet through GetComponentInChildren.
            GetComponent<PigletMovement>().attachToPlayer = true;
            transform.parent = picker.transform;
        }
    }
}
