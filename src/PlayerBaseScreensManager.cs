/*
 * Switches the base between screens by pointing the smoothing camera constraint at a screen's
 * anchor transform and showing only that screen's UI. Every Open method first calls HideAllUi.
 * HideAllUi hides all screen panels, the back button and the time buttons, and stops the clock.
 * Each Open method then enables its own panel, the back button and a localized title. ReturnToBase
 * instead shows the initial UI and the time buttons without a back button.
 */
using PathologicalGames;
using UnityEngine;

public class PlayerBaseScreensManager: MonoBehaviour
{
	public SmoothTransformConstraint MainCamera;
	public CommonGameRootManagerView CommonGameRootManagerView;

	public GameObject BackToBaseButton;


	public Transform InitialCameraPosition;
	public GameObject InitialUi;

	public Transform HangarCameraPosition;
	public GameObject HangarUi;

	public Transform ResearchCameraPosition;
	public GameObject ResearchUi;

	public Transform TherapyCameraPosition;
	public GameObject CarftingUi;

	public Transform QuestCameraPosition;
	public GameObject QuestUi;

	public GameObject PlanetUi;

	public GameObject TimeButtons;

	public UILabel ScreenNameLabel;

	void Start()
	{
		ScreenNameLabel.text = Localization.Get("BASE_SCREEN_MAIN");
	}

	public void ReturnToBase()
	{
		// Hiding also calls Stop, so leaving any screen halts time, and returning here shows the
		// time buttons but does not resume play.
		HideAllUi();

		// Camera
		MainCamera.target = InitialCameraPosition;

		// UI
		InitialUi.SetActive(true);

		ScreenNameLabel.text = Localization.Get("BASE_SCREEN_MAIN");

		TimeButtons.SetActive(true);
	}

	public void OpenHangar()
	{
		HideAllUi();

		// Camera
		MainCamera.target = HangarCameraPosition;

		// UI
		HangarUi.SetActive(true);
		BackToBaseButton.SetActive(true);

		ScreenNameLabel.text = Localization.Get("BASE_SCREEN_HANGAR");

		TimeButtons.SetActive(false);
	}

	public void OpenResearch()
	{
		HideAllUi();

		ResearchUi.SetActive(true);

		// Camera
		MainCamera.target = ResearchCameraPosition;

		// UI

		BackToBaseButton.SetActive(true);

		ScreenNameLabel.text = Localization.Get("BASE_SCREEN_RESEARCH");

		TimeButtons.SetActive(false);
	}

	public void OpenTherapy()
	{
		HideAllUi();

		CarftingUi.SetActive(true);

		// Camera
		MainCamera.target = TherapyCameraPosition;

		// UI

		BackToBaseButton.SetActive(true);

		ScreenNameLabel.text = Localization.Get("BASE_SCREEN_CRAFT");

		TimeButtons.SetActive(false);
	}

	public void OpenQuest()
	{
		HideAllUi();

		// Camera
		MainCamera.target = QuestCameraPosition;

		QuestUi.SetActive(true);

		// UI
		BackToBaseButton.SetActive(true);

		ScreenNameLabel.text = Localization.Get("BASE_SCREEN_QUEST");

		TimeButtons.SetActive(false);
	}

	/// <summary>
	/// The camera target is left as it was, so the view stays on the previous screen's anchor.
	/// </summary>
	public void OpenPlanets()
	{
		HideAllUi();

		// UI
		PlanetUi.SetActive(true);
		BackToBaseButton.SetActive(true);

		ScreenNameLabel.text = Localization.Get("BASE_SCREEN_PLANETS");

		TimeButtons.SetActive(false);
	}

	public void HideAllUi()
	{
		BackToBaseButton.SetActive(false);
		InitialUi.SetActive(false);
		HangarUi.SetActive(false);
		CarftingUi.SetActive(false);
		QuestUi.SetActive(false);
		ResearchUi.SetActive(false);
		PlanetUi.SetActive(false);
		TimeButtons.SetActive(false);

		// Stop also resets the play and stop buttons, even though their container was just hidden.
		CommonGameRootManagerView.Stop();
	}
}
