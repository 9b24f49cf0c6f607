/*
 * Asset holding the how-to-play entries that HowToPlayListPopup lists. GetHowToPlay returns the
 * first entry with a matching HowToPlayId, or null if none matches, so later entries with a
 * duplicate id are never returned by it. Title and HowToPlayDescription hold localization keys
 * resolved by LocalizeManager.Text on every read; ImageName stays raw and names a sprite in the
 * how-to-play atlas.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HowToPlayMaster : ScriptableObject {
	[SerializeField]
    private List<HowToPlay> howToPlayList = new List<HowToPlay>();
    public  List<HowToPlay> HowToPlayList { get { return howToPlayList; } }

	public HowToPlay GetHowToPlay(int howToPlayListId) {
		return howToPlayList.Find(a => a.HowToPlayId == howToPlayListId);
	}
    
    [Serializable]
    public class HowToPlay {
        [SerializeField]
        private int    howToPlayId;
        [SerializeField]
        private string title;
        [SerializeField]
        private string howToPlayDescription;
        [SerializeField]
        private string imageName;

        /// <summary>
        /// Values are stored as given; the localization keys are resolved only by the getters.
        /// </summary>
        public HowToPlay (int howToPlayId, string title, string howToPlayDescription, string imageName) {
            this.howToPlayId      = howToPlayId;
            this.title = title;
            this.howToPlayDescription   = howToPlayDescription;
            this.imageName         = imageName;
        }

        // ------------------------------------
        // getter
        // ------------------------------------
        public int    HowToPlayId      { get{ return howToPlayId;      } }
        public string Title       { get{ return LocalizeManager.Text(title);   } }
        public string HowToPlayDescription    { get{ return LocalizeManager.Text(howToPlayDescription);     } }
		public string ImageName   { get{ return imageName; }	 }
    }
}
