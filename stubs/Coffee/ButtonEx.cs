// Stand-in for Gallerex Coffee UI's ButtonEx: a Button that also answers the escape (Android back) key. The game
// calls only SetAsEscapeKeyChecked, which marks this frame's escape key as handled for the ButtonEx that would
// answer it; none does here (no key is ever released), so the mark is kept nowhere.
using UnityEngine.UI;

namespace Gallerex.Coffee.UI
{
	public class ButtonEx : Button
	{
		public static void SetAsEscapeKeyChecked()
		{
		}
	}
}
