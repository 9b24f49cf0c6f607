/*
 * Asset holding the help entries that HelpListPopup lists. GetHelp returns the first entry whose
 * HelpId matches, or null when none does. Title and HelpDescription are stored as localization
 * keys and resolved through LocalizeManager.Text on every read. ImageName is returned as stored
 * and used as a sprite name in the help atlas.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HelpMaster : ScriptableObject {
	[SerializeField]
	private List<Help> helpList = new List<Help>();
	public  List<Help> HelpList { get { return helpList; } }

	public Help GetHelp(int helpListId) {
		return helpList.Find(a => a.HelpId == helpListId);
	}
    
    [Serializable]
    public class Help {
        [SerializeField]
        private int    helpId;
        [SerializeField]
        private string title;
        [SerializeField]
        private string helpDescription;
        [SerializeField]
        private string imageName;

        public Help (int helpId, string title, string helpDescription, string imageName) {
            this.helpId      = helpId;
            this.title = title;
            this.helpDescription   = helpDescription;
            this.imageName         = imageName;
        }

        // ------------------------------------
        // getter
        // ------------------------------------
        public int    HelpId      { get{ return helpId;      } }
        public string Title       { get{ return LocalizeManager.Text(title);   } }
        public string HelpDescription    { get{ return LocalizeManager.Text(helpDescription);     } }
		public string ImageName   { get{ return imageName; }	 }
    }
}
