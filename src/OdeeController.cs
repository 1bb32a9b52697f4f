/*
 * Moves the worker between the unlocked shafts and the launch pad with chained tween callbacks and
 * reports each stop to a handler. StartOdeeMoveEventListener starts each trip: the first goes
 * straight to the shafts, and later ones first jump to the pad. At each shaft,
 * OdeeGoesToShaftAnimation collects the shaft's profit. OdeeExtracts then shakes the worker and
 * either sends it to the next shaft or turns it toward the pad at x −3400. There it reports
 * OdeeIsOnLaunchPad and heads out again. indexOfBusinessList, read by both callbacks, is the shaft
 * the worker moves to next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OdeeController : MonoBehaviour
{
	public enum Result {
		OdeeIsOnShaft= 0,
		OdeeIsOnLaunchPad = 1,
		OdeeContinues = 2
	}

	public delegate bool Handler(Result result, int shaftIndex);

	[SerializeField] GameObject odeeProfitPanel;
	[SerializeField] GameObject odeeObject;
	[SerializeField] Text odeeProfitLabel;
	[SerializeField] GameController gameController;
	[SerializeField] float m_OdeeDefaultMoveSpeed = 1.8f;
    [SerializeField] float m_OdeeDefaultExtactsSpeed = 3f;
    [SerializeField] float m_RocketSpeed = 21f;

	[SerializeField] float index = 1f;

	private AnimController anim;
	private Handler handler;

	private double odeeCapacity;
	private double odeeProfit;

	private int indexOfBusinessList = 0;

    private Vector3 _startPos;
	private bool firstTime = true;

	private float _comebackTime;
	private int unlockedBusinessesCount = 1;

	private List<float> businessXPositions = new List<float>();

	
	private float _odeeMoveSpeed;
	private float _odeeExtactsSpeed;

	public double OdeeProfit {
		get {
			return odeeProfit;
		}
	}

	private void Start()
	{
		_odeeMoveSpeed = m_OdeeDefaultMoveSpeed;
		_odeeExtactsSpeed = m_OdeeDefaultExtactsSpeed;
		_comebackTime = 1f;
        _startPos = transform.position;
		this.anim = new AnimController(AnimManager.instance.odee, this.odeeObject.GetComponent<MeshFilter>(), 15);
		int rand = UnityEngine.Random.Range(1, this.anim.anim.animations[1]);
		this.anim.setAnimation("run", "loop", 1);
	}

	void Update()
	{
		if(this.anim != null)
			this.anim.animate(-1);
	}

	public void InitializeBusinessPositions(List<float> businessXPositions, int unlockedBusinessesCount, float odeeMoveTime) {
		this.businessXPositions = businessXPositions;
		this.unlockedBusinessesCount = unlockedBusinessesCount;
		// Overwritten with 9 or 21 at the start of every shaft trip.
		m_RocketSpeed = DiggerJConstants.Constants.rocketWaitTime - odeeMoveTime;
	}

	public void UpdateOdeeMoveTime(float odeeMoveTime) {
		m_RocketSpeed = DiggerJConstants.Constants.rocketWaitTime - odeeMoveTime;
	}

	public void AddUnlockedBusiness() {
		indexOfBusinessList = 0;
        unlockedBusinessesCount++;
    }

    public void ResetOdeePosition() {
    	unlockedBusinessesCount = 1;
    	// Only z changes; x and y stay where the worker is.
    	transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -30);
    	odeeProfit = 0;
    	odeeProfitLabel.text = "0";
    }

	public void SetHandler(Handler handler)
	{
		this.handler = handler;
	}

	public void EnableOdeeProfitPanel(bool enable) {
		this.odeeProfitPanel.SetActive(enable);
	}

	public void IncreaseOdeeProfit(double profitToAdd)
	{
		this.odeeProfit += profitToAdd;
	}

	public void UpdateOdeeProfitLabel()
	{
        this.odeeProfitLabel.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(odeeProfit,false,false,1000000));
	}

	public void ResetOdeeProfitLabel() {
		odeeProfitLabel.text = "0";
	}

	public void ResetOdeeProfit() {
		odeeProfit = 0;
	}


	private void SetResult(Result result, int shaftIndex)
	{
		if (this.handler != null)
		{
			this.handler(result, shaftIndex);
		}
	}

	private void OdeeGoesToShaftAnimation()
	{
		// Example: normal rocket with 5 shafts gives an estimate of 1.8×5 + 3×5 = 24, which is at
		// least 20. Extract becomes 0.75 and the move duration (21/5 − 0.75 − 0.05)/0.85 = 4. With
		// 3 shafts the estimate is 14.4 and the defaults stay.
		m_RocketSpeed = gameController.gameState.isQuickRocket ? 9 : 21;
		if(this.anim != null) this.anim.play();
		

		float estimatedTripTime = m_OdeeDefaultMoveSpeed * GameController.Instance.GetUnlockedShaftCount() + m_OdeeDefaultExtactsSpeed * GameController.Instance.GetUnlockedShaftCount();
		
		if(estimatedTripTime >= m_RocketSpeed - 1f) {
			index = gameController.gameState.isQuickRocket ? 6f : 0.85f;

			// The extract value is passed as the shake's randomness; the shake always lasts 1 s.
			_odeeExtactsSpeed = m_OdeeDefaultExtactsSpeed / 4f;
			_odeeMoveSpeed = (m_RocketSpeed / GameController.Instance.GetUnlockedShaftCount()  - _odeeExtactsSpeed -0.05f) / index;
		}
		else {
			_odeeExtactsSpeed = m_OdeeDefaultExtactsSpeed;
			_odeeMoveSpeed = m_OdeeDefaultMoveSpeed;
		}

		
		// The same index picks both the x position from the table and the business that pays
		// profit.
		transform.DOLocalMoveX(DiggerJConstants.Constants.mineXPositions[indexOfBusinessList], _odeeMoveSpeed).OnComplete(delegate()
		{
			this.anim.setAnimation("still", "loop", 1);
			gameController.Businesses[indexOfBusinessList].ProvideShaftProfit(this);
			// OdeeExtracts starts a 1 s shake, and its completion reads indexOfBusinessList after
			// the increment below.
			OdeeExtracts();
			indexOfBusinessList++;
		});
	}

	private void OdeeReset()
	{
		this.anim.setAnimation("still", "loop", 1);
		// Kills the tweens that target this transform without completing them, so their callbacks
		// do not fire.
		this.transform.DOKill();
		_comebackTime = 1f;
	}

	private void OdeeExtracts()
	{
		// Read again at each stop, so a shaft unlocked mid-trip is still visited.
		unlockedBusinessesCount = GameController.Instance.GetUnlockedShaftCount();
		transform.DOShakePosition(1f, new Vector3(1, 1, 1), 1, _odeeExtactsSpeed, true, false).OnComplete(delegate()
		{
			// With 2 unlocked shafts, the index is 1 after shaft 0, so the worker continues. After
			// shaft 1 it is 2, so the worker turns to the pad. OdeeContinues carries the next
			// shaft's index.
			if (indexOfBusinessList < unlockedBusinessesCount)
			{
				SetResult(Result.OdeeContinues, indexOfBusinessList);
				OdeeGoesToShaftAnimation();
				this.anim.setAnimation("run", "loop", 1);
			}
			else
			{
				// Turns the worker to face the pad at once before it walks back.
				odeeObject.transform.DORotate(new Vector3(odeeObject.transform.rotation.x, 180, odeeObject.transform.rotation.z), .002f, RotateMode.Fast).OnComplete(delegate() {
					OdeeGoesToLaunchPadAnimation();
				});
			}
		});
	}

	private void OdeeGoesToLaunchPadAnimation()
	{
		this.anim.setAnimation("run", "loop", 1);
		Sequence translateSequence = DOTween.Sequence();

		// On arrival, the worker faces the shafts again, reports the pad with index 0 and starts
		// the next trip.
		translateSequence.Append(transform.DOLocalMoveX(-3400, _comebackTime)).OnComplete(delegate() {
			this.anim.setAnimation("still", "loop", 1);
			indexOfBusinessList = 0;
			OdeeRotatesAnimation();
			SetResult(Result.OdeeIsOnLaunchPad, indexOfBusinessList);
			OdeeGoesToShaftAnimation();

		});
	}

	private void OdeeGoesToLaunchPad()
	{
		this.anim.setAnimation("run", "loop", 1);
		Sequence translateSequence = DOTween.Sequence();

		// Same arrival steps as OdeeGoesToLaunchPadAnimation, but the jump to the pad takes 0.001
		// s.
		translateSequence.Append(transform.DOLocalMoveX(-3400, .001f)).OnComplete(delegate() {
			this.anim.setAnimation("still", "loop", 1);
			_comebackTime = 1;
			indexOfBusinessList = 0;
			OdeeRotatesAnimation();
			SetResult(Result.OdeeIsOnLaunchPad, indexOfBusinessList);
			OdeeGoesToShaftAnimation();
			
		});
	}

	private void OdeeRotatesAnimation() {
		Sequence translateSequence = DOTween.Sequence();
		translateSequence.Append(odeeObject.transform.DORotate(new Vector3(odeeObject.transform.rotation.x, 0, odeeObject.transform.rotation.z), .002f, RotateMode.Fast)).OnComplete(delegate() {
			this.anim.setAnimation("run", "loop", 1);
		});
	}

	private void LoadingPanelEventListener()
	{
		indexOfBusinessList = 0;
		odeeProfit = 0;
		odeeProfitLabel.text = "0";
		OdeeReset();
	}

	private void StartOdeeMoveEventListener()
	{
		if(anim != null) {
			this.anim.stop();
			OdeeReset();
			indexOfBusinessList = 0;
			unlockedBusinessesCount = GameController.Instance.GetUnlockedShaftCount();
		}

		// Only the first trip skips the pad.
		if (firstTime)
		{
			firstTime = false;
			if(anim != null)
				this.anim.setAnimation("run", "loop", 1);
			OdeeGoesToShaftAnimation();
		}
		else
		{
			OdeeGoesToLaunchPad();
		}
		
	}

	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
		// disabled or destroyed worker.
		GameController.ShowLoadingPanelEvent += LoadingPanelEventListener;
		GameController.StartOdeeMoveDelegate += StartOdeeMoveEventListener;
	}

	private void OnDisable()
	{
		GameController.ShowLoadingPanelEvent -= LoadingPanelEventListener;
		GameController.StartOdeeMoveDelegate -= StartOdeeMoveEventListener;
	}
}
