// Stand-in for Gallerex Coffee UI's ButtonEx: a Button that also answers the escape (Android back) key. The game
// calls only SetAsEscapeKeyChecked, which marks this frame's escape key as handled.
using UnityEngine;
using UnityEngine.UI;

namespace Gallerex.Coffee.UI
{
	public class ButtonEx : Button
	{
		/// <summary>The last frame whose escape key press was handled.</summary>
		public static int escapeKeyCheckedFrame { get; private set; } = -1;

		public static void SetAsEscapeKeyChecked()
		{
			escapeKeyCheckedFrame = Time.frameCount;
		}
	}
}
