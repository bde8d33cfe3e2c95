/*
 * Groups an Image with two colours, BaseColour and OverColour, as plain public fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AutocompletionInput.Utils
{
	public class InteractableElementColours
	{
		public Image SelfImage;
		public Color BaseColour;
		public Color OverColour;
	}
}
