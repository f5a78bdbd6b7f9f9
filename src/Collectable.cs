using UnityEngine;
using MoreMountains.Feedbacks;
using System;
using TMPro;
using MoreMountains.Tools;

namespace MoreMountains.TopDownEngine
{
    /// <summary>
    /// A pickable item that increments an on-screen counter when picked up
    /// </summary>
    [AddComponentMenu("TopDown Engine/Items/Collectable")]
    public class Collectable : PickableItem 
	{
		/// if this is true, only player characters can pick this up
		[Tooltip("if this is true, only player characters can pick this up")]
		public bool OnlyForPlayerCharacter = true;

        public TextMeshProUGUI textMeshPro;
        /// <summary>
        /// Adds one to the counter displayed in the text
        /// </summary>
        /// <param name="picker">Picker.</param>
        protected override void Pick(GameObject picker)
        {
            // The text must hold an integer: "7" becomes "8". Non-numeric text makes
            // Convert.ToInt32 throw, and a null text counts as 0.
            int count = Convert.ToInt32(textMeshPro.text);
            count = count + 1;
            textMeshPro.text = Convert.ToString(count);
        }
    }
}
