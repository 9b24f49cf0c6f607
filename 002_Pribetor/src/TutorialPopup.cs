/*
 * Runs a five-page tutorial popup. Start fills the title and guide texts from LocalizeManager and
 * plays the first page's animation. The next and previous buttons then step currentStep through
 * the pages, playing the Animator state named after each step. Stepping past the last page, or
 * OnSkinpButton, closes the popup; when the popup was flagged as in game, closing also clears
 * GameInfomationManager.isResume first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialPopup : MonoBehaviour {
	[SerializeField]
    private Text title1;

    [SerializeField]
	private Text guide1_1;

    [SerializeField]
	private Text guide1_2;

    [SerializeField]
	private Text guide1_3;

    [SerializeField]
    private Text title2;

    [SerializeField]
	private Text guide2_1;

	[SerializeField]
	private Text guide2_2;

    [SerializeField]
    private Text title3;

    [SerializeField]
	private Text guide3_1;

	[SerializeField]
	private Text guide3_2;

    [SerializeField]
    private Text title4;

    [SerializeField]
    private Text guide4_1;

    [SerializeField]
    private Text guide4_2;

    [SerializeField]
    private Text title5;

	[SerializeField]
    private Text guide5_1;

    [SerializeField]
    private Text guide5_2;

    [SerializeField]
	private Button prevButton;

	[SerializeField]
    private Button nextButton;

	private eTutorialStep currentStep = eTutorialStep.Tutorial1;

	[SerializeField]
	private Animator animator;

	/// <summary>
	/// Set through SetInGameFlag; closing clears the resume flag only when this is true.
	/// </summary>
	private bool isInGame = false;

	private enum eTutorialStep
	{
		Tutorial1,
		Tutorial2,
		Tutorial3,
		Tutorial4,
		Tutorial5
	}

	/// <summary>
	/// Maps each step to the Animator state name that PlayAnimation starts; it is built in Start
	/// before the first lookup.
	/// </summary>
	private Dictionary<eTutorialStep,string> dictionary;

	public void SetInGameFlag( bool flag )
	{
		isInGame = flag;
	}

	private void Start()
	{
		SetDictionary();
		currentStep = eTutorialStep.Tutorial1;
		PlayAnimation(currentStep);

		this.title1.text = LocalizeManager.Text("TUTORIAL_TITLE1");
		this.guide1_1.text = LocalizeManager.Text("TUTORIAL_GUIDE1_1");
		this.guide1_2.text = LocalizeManager.Text("TUTORIAL_GUIDE1_2");
        this.guide1_3.text = LocalizeManager.Text("TUTORIAL_GUIDE1_3");

        this.title2.text = LocalizeManager.Text("TUTORIAL_TITLE2");
		this.guide2_1.text = LocalizeManager.Text("TUTORIAL_GUIDE2_1");
		this.guide2_2.text = LocalizeManager.Text("TUTORIAL_GUIDE2_2");
        
		this.title3.text = LocalizeManager.Text("TUTORIAL_TITLE3");
	    this.guide3_1.text = LocalizeManager.Text("TUTORIAL_GUIDE3_1");
		this.guide3_2.text = LocalizeManager.Text("TUTORIAL_GUIDE3_2");
        
		this.title4.text = LocalizeManager.Text("TUTORIAL_TITLE4");
		this.guide4_1.text = LocalizeManager.Text("TUTORIAL_GUIDE4_1");
		this.guide4_2.text = LocalizeManager.Text("TUTORIAL_GUIDE4_2");
        
		this.title5.text = LocalizeManager.Text("TUTORIAL_TITLE5");
		this.guide5_1.text = LocalizeManager.Text("TUTORIAL_GUIDE5_1");
        this.guide5_2.text = LocalizeManager.Text("TUTORIAL_GUIDE5_2");

        DisplayButton(currentStep);
	}

	private void PlayAnimation(eTutorialStep step)
	{
		// Layer 0 with normalized time 0 restarts the state from its beginning, even when it is
		// already playing.
		animator.Play(dictionary[step], 0, 0f);
	}

	public void OnNextButton()
	{
		currentStep++;

		DisplayButton(currentStep);

		// Pressing next on Tutorial5 moves currentStep one past the enum's end. That value has no
		// dictionary entry, so the popup closes instead of animating.
		if( currentStep > eTutorialStep.Tutorial5 )
		{
			CloseTutorial();
		}
		else
		{
			PlayAnimation(currentStep);
		}
	}

	public void OnPrevButton()
	{
		currentStep--;

		DisplayButton(currentStep);

		// Pressing previous on the first page drops below Tutorial1. Clamping keeps the step valid
		// for the dictionary lookup, so the first animation replays.
		if( currentStep < eTutorialStep.Tutorial1 )
		{
			currentStep = eTutorialStep.Tutorial1;
		}

		PlayAnimation(currentStep);
	}

	public void OnSkinpButton()
	{
		CloseTutorial();
	}

	private void CloseTutorial()
	{
		if( isInGame && GameInfomationManager.isResume )
		{
			GameInfomationManager.isResume = false;
		}

		PopupMenuLoader.CloseTopMenu();
	}

	private void SetDictionary()
	{
		this.dictionary = new Dictionary<eTutorialStep, string>()
		{
			{eTutorialStep.Tutorial1,"Tutorial1"},
			{eTutorialStep.Tutorial2,"Tutorial2"},
			{eTutorialStep.Tutorial3,"Tutorial3"},
			{eTutorialStep.Tutorial4,"Tutorial4"},
			{eTutorialStep.Tutorial5,"Tutorial5"},
		};
	}

	private void DisplayButton( eTutorialStep step)
	{
		// The previous button is shown on every step except Tutorial1.
		this.prevButton.gameObject.SetActive( step != eTutorialStep.Tutorial1 );
	}
}
