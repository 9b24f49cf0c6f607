// Stand-in for Mobcast Coffee UI's ButtonEx: a Button that also answers the escape (Android back) key. On the frame
// the key is released, the ButtonEx enabled last (the one on top) clicks, unless the key was already checked that
// frame: SetAsEscapeKeyChecked, which a handler calls so that no other ButtonEx answers it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Mobcast.Coffee.UI
{
	public class ButtonEx : Button
	{
		static readonly List<ButtonEx> enabledButtons = new List<ButtonEx>();
		static int checkedFrame = -1;

		void OnEnable() { enabledButtons.Add(this); }

		void OnDisable() { enabledButtons.Remove(this); }

		void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape) && checkedFrame != Time.frameCount && enabledButtons.LastOrDefault(b => b != null) == this) {
				SetAsEscapeKeyChecked();
				onClick.Invoke();
			}
		}

		public static void SetAsEscapeKeyChecked()
		{
			checkedFrame = Time.frameCount;
		}
	}
}
