using UnityEngine;

/// <summary>
/// The arrow tutorial that runs beside GameController's step tutorial: it points the player at
/// the mine info popup's upgrade button, the bottom bar's shaft button, the launch pad popup's
/// upgrade button and finally the shop (gold) button, where the first store booster ends it.
/// The arrow step follows the step tutorial: each tutorial event moves it on to the step that
/// matches, never back.
/// </summary>
public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// In the order the arrow tutorial runs; the code only compares these with == and !=.
    /// </summary>
    public enum Arrowtutorial
    {
        // Upgrade_Mine (and Activate_Boss, which sets it again): mine #1's info popup.
        ShowMineInfoPopup,
        // Next_Mine: set by HighGUI; the bottom bar's shaft button leads to the next mine.
        AnimateNextButton,
        // Upgrade_Launchpad: set by LaunchPadController when the launch pad popup opens.
        ShowLaunchPadInfoPopup,
        // After the step tutorial: hire mine #2's boss, then buy a booster in the shop.
        ArrowOnGoldButton,
        Done
    }

    [SerializeField] GameObject arrow;

    // The arrow step as last seen, since LaunchPadController overwrites it before telling us.
    Arrowtutorial lastSeen;

    void OnEnable()
    {
        BusinessUI.MineUpgradeEvent += MoveOn;
        BusinessUI.MineHasBeenUpgradedEvent += MoveOn;
        BusinessUI.BossHiredEvent += MoveOn;
        BusinessUI.ActivateBossEvent += MoveOn;
        HireManagerPopup.MineIsAutomatedEvent += MoveOn;
        StoreItemCashBooster.ItemClickedEvent += MoveOn;
        LaunchPadController.OnUpdateTutorialStepEvent += OnLaunchPadTutorialStep;
    }

    void OnDisable()
    {
        BusinessUI.MineUpgradeEvent -= MoveOn;
        BusinessUI.MineHasBeenUpgradedEvent -= MoveOn;
        BusinessUI.BossHiredEvent -= MoveOn;
        BusinessUI.ActivateBossEvent -= MoveOn;
        HireManagerPopup.MineIsAutomatedEvent -= MoveOn;
        StoreItemCashBooster.ItemClickedEvent -= MoveOn;
        LaunchPadController.OnUpdateTutorialStepEvent -= OnLaunchPadTutorialStep;
    }

    /// <summary>
    /// The arrow step that goes with the current tutorial step. After the step tutorial it stays on
    /// the gold button until the first store booster has been clicked
    /// (gameState.tutorialBoosterItemUsed).
    /// </summary>
    Arrowtutorial StepForTutorial(GameState gameState)
    {
        if (gameState.tutorialStep == GameController.TutorialStep.Done)
        {
            return gameState.tutorialBoosterItemUsed ? Arrowtutorial.Done : Arrowtutorial.ArrowOnGoldButton;
        }
        if (gameState.tutorialStep >= GameController.TutorialStep.Upgrade_Launchpad)
        {
            return Arrowtutorial.ShowLaunchPadInfoPopup;
        }
        if (gameState.tutorialStep >= GameController.TutorialStep.Next_Mine)
        {
            return Arrowtutorial.AnimateNextButton;
        }
        return Arrowtutorial.ShowMineInfoPopup;
    }

    void MoveOn()
    {
        GameState gameState = Singleton<GameController>.Instance.gameState;
        Arrowtutorial next = StepForTutorial(gameState);
        if (next > gameState.arrowTutorial)
        {
            gameState.arrowTutorial = next;
            if (next == Arrowtutorial.Done)
            {
                // The buttons show again, the deal's among them.
                Singleton<GameController>.Instance.gui.ShowAllButtons(true);
            }
        }
        lastSeen = gameState.arrowTutorial;
    }

    /// <summary>
    /// Every launch pad popup sets ShowLaunchPadInfoPopup, even outside that lesson, so the step is
    /// put back to where it was or where the step tutorial now is, whichever is further.
    /// </summary>
    void OnLaunchPadTutorialStep()
    {
        GameState gameState = Singleton<GameController>.Instance.gameState;
        Arrowtutorial next = StepForTutorial(gameState);
        gameState.arrowTutorial = next > lastSeen ? next : lastSeen;
        lastSeen = gameState.arrowTutorial;
    }

    void Update()
    {
        GameController gameController = Singleton<GameController>.Instance;
        if (!gameController.loaded)
        {
            return;
        }

        GameState gameState = gameController.gameState;
        lastSeen = gameState.arrowTutorial;

        // The boss lesson has its own highlight, so the arrow waits during Activate_Boss.
        bool running = gameState.arrowTutorial != Arrowtutorial.Done &&
            gameState.tutorialStep >= GameController.TutorialStep.Upgrade_Mine &&
            gameState.tutorialStep != GameController.TutorialStep.Activate_Boss;
        arrow.SetActive(running);
    }
}
