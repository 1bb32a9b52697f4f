/*
 * Runs a digging robot on a shaft through a chain of tweens: it moves down, shakes with dust
 * particles for the digging time, moves up while showing profit, and then either starts again or
 * waits for a tap. A tap in OnMouseDown starts one run and also moves the tutorial forward.
 * SetShaftManager sets both durations from boost amounts and starts a run that repeats for as long
 * as ShaftManagerIsOn stays set. The flags drillButtClickEnable, ShaftManagerIsOn and active are
 * read inside the tween callbacks to decide whether profit is paid and what follows. Each descent
 * first kills the running transform tweens, so only one movement chain runs at a time.
 */
using DG.Tweening;
using UnityEngine;
using static Business;
using UnityEngine.UI;

public class DrillButtController : MonoBehaviour
{
    [SerializeField] BusinessUI businessUi;
    [SerializeField] GameObject drillButtProfitPanel;
    [SerializeField] Text drillButtProfiText;
    [SerializeField] GameObject particleContainer;
    [SerializeField] GameObject clickObject;
    [SerializeField] Image arrowImage;
    [SerializeField] DOTweenAnimation arrowAnim;

    private AnimController anim;
    [SerializeField]
    bool ShaftManagerIsOn = false;
    private GameController gameController;
    /// <summary>
    /// When false, the robot drops back to local Y 0 after reaching the top and shows the tap
    /// arrow.
    /// </summary>
    private bool active;

    private const float drillBotUpperPosY = 270f;
    private const float drillBotBottomPosY = -450;
    /// <summary>
    /// Also marks a paid run: it is false from the start of a descent until a run ends, and only
    /// then is the profit label set and paid out.
    /// </summary>
    [SerializeField] bool drillButtClickEnable = true;
    [SerializeField] AnimationState animationState = AnimationState.None;
    /// <summary>
    /// Counts taps during Digger_Bot2, and the third tap moves the tutorial on.
    /// </summary>
    int botClick = 0;
    private float diggingTime = GameController.BotDrillSeconds;
    [SerializeField] float movementSpeedTime = GameController.BotMoveSeconds;
    private enum AnimationState
    {
        Down,
        Drilling,
        Up,
        None
    }

    /// <summary>
    /// Replaces only the digging time, and the next SetShaftManager call resets it to the base
    /// value.
    /// </summary>
    public void Init(float diggingTime)
    {
        this.diggingTime = diggingTime;
    }

    public void SetShaftManager(Business.ManagerType type, int shaftId, bool active = false)
    {

        this.active = active;
        transform.DOKill();
        // Both durations go back to their base values before any division, so repeated calls don't
        // stack boosts.
        diggingTime = GameController.BotDrillSeconds;
        movementSpeedTime = GameController.BotMoveSeconds;

        if (active)
        {
            // Folds shaftId into the boost table, for example 14 minus 12 reads index 2 and 30
            // minus 24 reads index 6.
            int correction = 0;
            if(shaftId >= 12)
            {
                correction = 12;
            }
            if (shaftId >= 24)
            {
                correction = 24;
            }
            switch (type)
            {
                case Business.ManagerType.DrillingSpeedBoost:
                    // Dividing by the boost amount shortens the phase, so an amount of 2 halves
                    // the digging time.
                    diggingTime /= DiggerJConstants.Constants.managerAmounts[shaftId - correction];
                    break;
                case Business.ManagerType.MovementSpeedBoost:
                    movementSpeedTime /= DiggerJConstants.Constants.managerAmounts[shaftId - correction];
                    break;
                case Business.ManagerType.UpgradeCostBoost:
                    break;
            }
        }
        // This is set even when active is false, so the loop still repeats, only at base speed.
        ShaftManagerIsOn = true;
        // A start that doesn't come from a tap skips the stun animation and plays a random still.
        DrillButtMovingDownAndShakeAnimation(false);
        drillButtClickEnable = false;
        clickObject.SetActive(false);
        AnimateArrowImage(false);
    }

    /// <summary>
    /// Without a manager the robot ends its loop: it goes up, pays nothing and waits for a tap.
    /// </summary>
    public void ResetDrillBot()
    {
        ShaftManagerIsOn = false;
        drillButtClickEnable = true;
        DrillButtMovingUpAnimation();
    }

    public void EnableDrillButt(bool enable)
    {
        // Unity sends OnMouseDown only to objects with an enabled collider, so this turns tapping
        // on or off.
        gameObject.GetComponent<BoxCollider2D>().enabled = enable;
    }

    private void AnimateArrowImage(bool animate)
    {
        if (animate)
        {
            arrowImage.gameObject.SetActive(true);
            arrowAnim.DOPlayById("arrowAnim");
        }
        else
        {
            arrowImage.gameObject.SetActive(false);
            arrowAnim.DOPause();
        }
    }
    private void EnableParticleContainer(bool enable)
    {
        if(enable) CreateDrillParticles();
        else DestroyDrillParticles();

        particleContainer.SetActive(enable);
    }

    private void CreateDrillParticles()
    {
        Facade.I.Resources.InstantiatePrefab<ParticleSystem>("Particle Effects/DustParticle", particleContainer.transform, true);
    }

    private void DestroyDrillParticles()
    {
        foreach(Transform child in particleContainer.transform)
        {
            Destroy(child.gameObject);
        }
    }

    private void EnableProfitPanel(bool enable)
    {
        drillButtProfitPanel.SetActive(enable);
    }

    void OnMouseDown()
    {
        if(gameController == null)
        {
            gameController = GameController.Instance;
        }
        // A tap during a run only touches the tutorial and does not restart the movement.
        if (drillButtClickEnable)
        {
            DrillButtMovingDownAndShakeAnimation(true);
        }
        if (gameController.gameState.tutorialStep == GameController.TutorialStep.Digger_Bot)
        {
            gameController.Businesses[0].ShowDrillerTutorial(false, 0);
        }
        if (gameController.gameState.tutorialStep == GameController.TutorialStep.Digger_Bot2)
        {
            gameController.Businesses[0].ShowDrillerTutorial(false, 0);
            if(++botClick == 3)
             gameController.NextTutorial(false);
        }

        AnimateArrowImage(false);
    }

    public void DrillButtMovingDownAndShakeAnimation(bool fromtap)
    {
        transform.DOKill();
        animationState = AnimationState.Down;
        drillButtClickEnable = false;
        clickObject.SetActive(false);
        SetMoving(fromtap);
        transform
            .DOLocalMoveY(drillBotBottomPosY, movementSpeedTime)
            .OnComplete(() =>
            {
                EnableParticleContainer(true);
                DrillButtShakeAnimation();
            });
    }

    private void DrillButtShakeAnimation()
    {
        animationState = AnimationState.Drilling;
        // The shake lasts diggingTime, mostly along Y with strength 50, with vibrato 10 and
        // randomness 3.
        transform
            .DOShakePosition(diggingTime, new Vector3(1, 50, 1), 10, 3)
            .OnComplete(() =>
            {
                EnableParticleContainer(false);
                if (!drillButtClickEnable)
                {
                    drillButtProfiText.text = businessUi.UpdateProfitLabel();
                }
                // If the object was deactivated during the shake, the loop stops here.
                if(gameObject.activeInHierarchy) 
                    DrillButtMovingUpAnimation();
            });
    }

    private void DrillButtMovingUpAnimation()
    {
        if (gameController == null)
        {
            gameController = GameController.Instance;
        }
        animationState = AnimationState.Up;
        if (!drillButtClickEnable)
        {
            EnableProfitPanel(true);
        }

        transform
            .DOLocalMoveY(drillBotUpperPosY, movementSpeedTime)
            .OnComplete(() =>
            {
                // If the loop repeats, the DOKill at the start of the next descent cancels this
                // 0.3-second settle.
                if(!active)
                    transform
                        .DOLocalMoveY(0, 0.3f)
                        .OnComplete(() =>
                        {
                            AnimateArrowImage(true);
                        });
                EnableProfitPanel(false);
                // A run whose flag was set back to true by ResetDrillBot ends without a payout.
                if (!drillButtClickEnable)
                {
                    businessUi.IncreaseShaftProfit();
                }
                if (ShaftManagerIsOn)
                {
                    DrillButtMovingDownAndShakeAnimation(false);
                }
                else
                {
                    SetWaiting();
                    drillButtClickEnable = true;
                    clickObject.SetActive(true);
                    // In the second tutorial step, the hint is shown again for the next tap.
                    if (gameController.gameState.tutorialStep == GameController.TutorialStep.Digger_Bot2)
                    {
                        gameController.Businesses[0].ShowDrillerTutorial(true, 1);
                    }
                }
                // The first tutorial step moves on once one full run has finished.
                if (gameController.gameState.tutorialStep == GameController.TutorialStep.Digger_Bot)
                {
                    gameController.NextTutorial(false);
                }
            });
    }

    // Use this for initialization
    void Start()
    {
        anim = new AnimController(AnimManager.instance.drillbutt, GetComponent<MeshFilter>(), 15);
        SetWaiting();
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -10);
        // The arrow hint is shown only when no manager is running the robot.
        AnimateArrowImage(!ShaftManagerIsOn);
    }

    public void SetWaiting()
    {
        // SetWaiting can be called before Start creates the controller, and then it does nothing.
        if (anim == null) return;
        anim.setAnimation("scared", "loop", 1);
        animationState = AnimationState.None;
    }

    public void SetMoving(bool fromtap)
    {
        // Created here as well, because SetShaftManager can start a descent before Start has run.
        if (anim == null) anim = new AnimController(AnimManager.instance.drillbutt, GetComponent<MeshFilter>(), 15);
        if (fromtap)
        {
            anim.setAnimation("stun", "loop", 1);
            // After a tap, the stun animation plays first and hands over to a random still when it
            // finishes.
            anim.onComplete = PlayRandomStill;

        }
        else
        {
            PlayRandomStill();
        }
    }

    void PlayRandomStill()
    {
        // The integer Random.Range excludes its upper bound, so the variant runs from 1 to
        // animations[1] minus 1.
        int stillVariant = UnityEngine.Random.Range(1, anim.anim.animations[1]);
        anim.setAnimation("still", "loop", stillVariant);
    }

    // Update is called once per frame
    void Update()
    {
        if (anim != null)
            anim.animate(-1f);
    }
}
