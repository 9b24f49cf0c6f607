/*
 * Turns paired tab buttons and content panels into a single-choice tab bar. Init hooks a click
 * handler onto each tab's unselected object, and SelectMenu shows the chosen tab's selected look
 * and its panel while hiding the rest. menuList and contentsList are matched by index, so both
 * need an entry for each tab.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class TabSelector : MonoBehaviour{
	[System.Serializable]
	public class TabMenu
	{
		[SerializeField]
		private GameObject selected;

		public GameObject Selected
		{
			get
			{
				return this.selected;
			}
		}

		[SerializeField]
		private GameObject non;
		public GameObject Non
		{
			get
			{
				return this.non;
			}
		}
	}

	[SerializeField]
	private List<TabMenu> menuList;

	[SerializeField]
	private List<GameObject> contentsList;

	public int PreSelectedIndex = 0;
	private bool isInitialized = false;

	// Use this for initialization
	private void Start ()
	{
		Init();
	}

	public void Init()
	{
		// Guards against adding the click entries twice when Init is called both by another script
		// and by Start.
		if( isInitialized ) return;

		for( int i = 0 ; i < menuList.Count ; ++i ) {
            var trigger = menuList[i].Non.GetComponent<EventTrigger>();
			var entryClick = new EventTrigger.Entry();
			entryClick.eventID = EventTriggerType.PointerClick;
			// Copies the loop index so each lambda keeps its own tab number instead of sharing i.
			int clickIndex = i;
			entryClick.callback.AddListener ((x) => OnClick(clickIndex));
			trigger.triggers.Add (entryClick);
		}

		SelectMenu(PreSelectedIndex);

		isInitialized = true;
	}

	private void OnClick( int idx )
	{
		PlaySoundManager.PlayOutGameSe( SeType.eOutGameId.Positive );
		SelectMenu(idx);
	}

	private void SelectMenu(int idx)
	{
		foreach( TabMenu menu in menuList ) {
			menu.Selected.SetActive(false);
			menu.Non.SetActive(true);
		}

		menuList[idx].Selected.SetActive(true);
		menuList[idx].Non.SetActive(false);

		foreach( GameObject obj in contentsList ) {
			obj.SetActive(false);
		}

		contentsList[idx].SetActive(true);
	}
}
