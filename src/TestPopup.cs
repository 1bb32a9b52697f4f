/*
 * Offers buttons that report AddCash, AddCoin, ResetGame or IdleHour to a handler supplied by the
 * caller, and shows the mines and launch pad idle cash. Only the close button acts by itself, by
 * hiding the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestPopup : SimpleAnimatedPopup
{
	public enum Result
    {
		AddCash,
		AddCoin,
		ResetGame,
		IdleHour
	};
	public delegate void TestPopupHandler(Result result);

	[SerializeField]
    private Button closeButton;
    [SerializeField]
    private Button addTotalCashButton;
    [SerializeField]
    private Button addTotalCoinButton;
    [SerializeField]
    private Button resetButton;
    [SerializeField]
    private Button idleHourButton;
    [SerializeField]
    private Text minesIdleCashText;
    [SerializeField]
    private Text launchPadIdleCashText;

	private TestPopupHandler testPopupHandler;

	/// <summary>
	/// Until this runs and stores a handler, SetResult does nothing, so button presses have no
	/// effect.
	/// </summary>
	public void Initialize(double minesIdleCash, double launchPadIdleCash, TestPopupHandler testPopupHandler) {
		minesIdleCashText.text = "Mines Idle Cash: " + NumberUtils.GetNumberString(minesIdleCash) + NumberUtils.GetNumberString(minesIdleCash, false, true);
		launchPadIdleCashText.text = "LaunchPad Idle Cash: " + NumberUtils.GetNumberString(launchPadIdleCash) + NumberUtils.GetNumberString(launchPadIdleCash, false, true);
		this.testPopupHandler = testPopupHandler;
	}

	/// <summary>
	/// The popup stays open after a result is reported; the handler decides what happens next.
	/// </summary>
	void SetResult (Result result) {
		if (testPopupHandler != null) {
			testPopupHandler(result);		
		}
	}

	void OnCloseButtonClicked() {
		Hide();
	}
	
	void OnAddTotalCashButtonClicked () {
		SetResult(Result.AddCash);
	}

	void OnAddTotalCoinButtonClicked () {
		SetResult(Result.AddCoin);
	}
	
	void OnResetButtonClicked () {
		SetResult(Result.ResetGame);
	}
	
	void OnIdleHourButtonClicked () {
		SetResult(Result.IdleHour);
	}

	/// <summary>
	/// Listeners are added in Awake, so each button is wired once per instance no matter how often
	/// Initialize runs.
	/// </summary>
	void Awake () {
        closeButton.onClick.AddListener(OnCloseButtonClicked);
		addTotalCashButton.onClick.AddListener(OnAddTotalCashButtonClicked);
		addTotalCoinButton.onClick.AddListener(OnAddTotalCoinButtonClicked);
		resetButton.onClick.AddListener(OnResetButtonClicked);
		idleHourButton.onClick.AddListener(OnIdleHourButtonClicked);
	}
}
