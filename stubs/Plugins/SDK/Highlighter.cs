// Stand-in for the Highlighting System package's Highlighter: keeps whether it is on or flashing and with what colours (nothing is drawn).
using UnityEngine;

namespace HighlightingSystem
{
	public partial class Highlighter : MonoBehaviour
	{
		public bool isOn { get; private set; }
		public bool isFlashing { get; private set; }
		public Color flashingColorMin { get; private set; }
		public Color flashingColorMax { get; private set; }
		public float flashingFrequency { get; private set; }

		public void On() { isOn = true; }
		public void Off() { isOn = false; }

		public void FlashingOn(Color color1, Color color2) { FlashingOn(color1, color2, 2f); }

		public void FlashingOn(Color color1, Color color2, float freq)
		{
			flashingColorMin = color1;
			flashingColorMax = color2;
			flashingFrequency = freq;
			isFlashing = true;
		}

		public void FlashingOff() { isFlashing = false; }
	}
}
