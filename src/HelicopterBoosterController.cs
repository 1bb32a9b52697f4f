/*
 * Flies a clickable helicopter across the screen again and again, and plays a looping frame
 * animation every frame. MoveRight builds a tween sequence that moves the helicopter right while
 * it shakes, snaps it back to the start x and then calls DoneMoving. DoneMoving picks a new delay
 * and starts the MoveBot coroutine, which waits and then calls MoveRight only once the tutorial is
 * done. Clicking the helicopter opens the boost popup and lengthens the next wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HelicopterBoosterController : MonoBehaviour
{
    private AnimController anim;
    private Sequence sequence;

    public delegate void HelicopterBoostDelegate();
    public static event HelicopterBoostDelegate ShowHelicopterTutorialEvent;

    [SerializeField] public GameObject sparks;
    [SerializeField] public GameObject stars;

    /// <summary>
    /// Only x is read, as the position the finished flight snaps back to.
    /// </summary>
    Vector2 startPos = new Vector2(-870f, 563f);
    private float endPosX = 970;
    private float moveDuration = 7.9F;
    private int adSeconds = 5;
    private bool sawAd = false;
    /// <summary>
    /// Set when a plain ShowMe call hides the helicopter, so ShowMe(true, true) cannot bring it
    /// back until a plain ShowMe(true) clears the flag.
    /// </summary>
    private bool offPurposely = false;


    // Use this for initialization
    void Start ()
    {
        this.anim = new AnimController(AnimManager.instance.itce, GetComponent<MeshFilter>(), 15);
        
        // Integer Random.Range excludes the upper bound, so rand runs from 1 to animations[1] - 1.
        int rand = UnityEngine.Random.Range(1, this.anim.anim.animations[1]);

        this.anim.setAnimation("still", "loop", rand);

        sparks.SetActive(false);
    }

    public void ShowMe(bool show, bool ignoreIfAlreadyHidden = false)
    {
        if(ignoreIfAlreadyHidden  && show && offPurposely) {
            return;
        }

        if(!ignoreIfAlreadyHidden)
            offPurposely = !show;
        
        transform.gameObject.SetActive(show);
    }

    // A popup hides it, which ends MoveBot's wait or a flight's DoneMoving; shown again, it flies on.
    void OnEnable() {
        if (sequence != null && !sequence.IsActive()) {
            StartCoroutine(MoveBot());
        }
    }

    public void SetBoosting(bool boosting) {
        sparks.SetActive(boosting);  
        stars.SetActive(!boosting);
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(this.anim != null)
        {
            this.anim.animate(-1);
        }
	}

    void OnMouseDown()
    {
        sawAd = true;
        GameController.Instance.ShowBoostPopup();
    }

    public void MoveRight()
    {
        sequence = DOTween.Sequence();
        // Both tweens are inserted at time 0, so the 970 move and the shake run together for the
        // whole 7.9 s.
        sequence.Insert(0, transform.DOLocalMoveX(endPosX, moveDuration));
        // The arguments are duration, a vertical-only strength of 65, vibrato 5 and randomness 25.
        sequence.Insert(0, transform.DOShakePosition(moveDuration, new Vector3(0,65f, 0),5,25, false, false));
        sequence.Append(transform.DOLocalMoveX(startPos.x, .01f));
        sequence.AppendCallback(DoneMoving);
    }

    private void DoneMoving() {
        // Integer Random.Range gives 5 to 29 seconds.
        adSeconds = UnityEngine.Random.Range(5, 30);
        // A hidden helicopter flies again from OnEnable.
        if (gameObject.activeInHierarchy)
            StartCoroutine(MoveBot());
    }

    IEnumerator MoveBot()
    {
        // A click since the last flight makes the wait 120 s instead of the random delay.
        yield return new WaitForSeconds(sawAd ? 120 : adSeconds);
        if(CheckTutorialComplete()) {
            sawAd = false;
            MoveRight();
        } else {
            // Until the tutorial is done, a new MoveBot is started every 30 s and this one ends.
            yield return new WaitForSeconds(30);
            StartCoroutine(MoveBot());
        }
    }

    public void ChangeSortingLayer(string layerName)
    {
        this.GetComponent<MeshRenderer>().sortingLayerName = layerName;
        this.GetComponent<MeshRenderer>().sortingOrder = 1;
    }

    bool CheckTutorialComplete() {
        return GameController.Instance.gameState.tutorialStep == GameController.TutorialStep.Done;
    }
}
