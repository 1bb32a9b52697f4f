/*
 * Lists per-mine profits and overall extraction and shipping totals for a planet in a scrolling
 * panel. Initialize builds one MineStatItem prefab per unlocked mine under ContentRoot and fills
 * the localized headers. UpdateMineStatItemList refreshes those same items later, and Clear
 * destroys them. Awake resets the scroll view once the popup is active and starts a looping sound.
 * The OK button or Escape reports OkButton to the caller, hides the popup and clears the list.
 */
using System.Collections;
using System.Collections.Generic;
using PlayFab.Internal;
using UnityEngine;
using UnityEngine.UI;

public class StatsPopup : SimpleAnimatedPopup
{
    [SerializeField]
    private Transform ContentRoot;
    [SerializeField]
    private Button okButton;
    [SerializeField] 
    private Text planetNameText;
    [SerializeField] 
    private Text m_TotalExtractionText;
    [SerializeField] 
    private Text m_TotalSippingText;
    [SerializeField] 
    private GameObject ScrollRectObject;
    
	public enum Result
    {
        OkButton
    }
	public delegate void StateHandler(Result result);

    private StateHandler statHandler;
    private List<MineStatItem> mineStatItemList;
    
    /// <summary>
    /// Starts a fresh item list on each call, so items from an earlier call stay in the hierarchy
    /// unless Clear ran first.
    /// </summary>
    public void Initialize(Dictionary<int, double> unlockedMinesProfits, double totalExtraction, double totalShipping, string planetName, int blowUpLevel, StateHandler statHandler){
        
        mineStatItemList = new List<MineStatItem>();

        foreach (var mineProfit in unlockedMinesProfits)
        {
            AddItem(mineProfit.Key,mineProfit.Value);
        }
        ContentRoot.transform.position = new Vector3(ContentRoot.transform.position.x, 0, ContentRoot.transform.position.z);
        this.statHandler = statHandler;
        Font paraFont = null;
        // Both lookups write to paraFont, so the font from the last lookup is the one applied.
        // blowUpLevel is zero-based and shown plus one, so 0 displays as 1.
        planetNameText.text = Facade.I.Localization.GetWord(planetName, ref paraFont) + " - " + Facade.I.Localization.GetWord("blow-up-level", ref paraFont) + " " +  (blowUpLevel + 1);
        planetNameText.font = paraFont;
        
        DiggerJConstants.Utilities.SetLocalizedTextWithString(m_TotalExtractionText, "s-char", NumberUtils.GetNumberString(totalExtraction, false, false, 1000000d) + " /",true);
        DiggerJConstants.Utilities.SetLocalizedTextWithString(m_TotalSippingText, "s-char", NumberUtils.GetNumberString(totalShipping, false, false, 1000000d) + " /",true);
    }

    /// <summary>
    /// Items are matched to profits by list position, so the dictionary must hold the keys 0 to
    /// Count-1, or the lookup throws a KeyNotFoundException.
    /// </summary>
    public void UpdateMineStatItemList(Dictionary<int, double> unlockedMinesProfits){
        for(int i = 0; i < mineStatItemList.Count; i++){
            
            mineStatItemList[i].Initialize(i,unlockedMinesProfits[i]);
           
        }
    }

    /// <summary>
    /// Hides the scroll view and stops its motion, then waits until the popup is active in the
    /// hierarchy and a further 0.7 seconds have passed. It then shows the view scrolled to the
    /// bottom, at vertical position 0.
    /// </summary>
    IEnumerator ResetScrollRect()
    {
        ScrollRectObject.SetActive(false);
        ScrollRectObject.GetComponent<ScrollRect>().velocity = Vector2.zero;
        yield return new WaitUntil(() =>
        {
            return gameObject.activeInHierarchy;
        });
        yield return new WaitForSeconds(0.7f);
        ScrollRectObject.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
        ScrollRectObject.SetActive(true);
    }

    public void Clear(){

        foreach(var item in mineStatItemList){
            Destroy(item.gameObject);
        }
        mineStatItemList.Clear();

        
    }

    void SetResult (Result result) 
    {
	    if (statHandler != null) 
        {
	        statHandler(result);	
	    }
	
    	Hide ();    
	}
    void AddItem (int id, double amount) 
    {
        MineStatItem mineStatItem = CreateStatItem (id, amount);
        mineStatItemList.Add(mineStatItem);
    }
    MineStatItem CreateStatItem (int id, double amount) 
    {
        var mineStatItem = Facade.I.Resources.InstantiatePrefab<MineStatItem>("Gui/Items/MineStatItem", ContentRoot);
        mineStatItem.Initialize(id,amount);
        return mineStatItem;
    }

    void OnOkButtonClicked()
    {
        SetResult(Result.OkButton);
        Clear();
        
    }
    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            OnOkButtonClicked();
        }
    }
    

    void Awake()
    {
        StartCoroutine(ResetScrollRect());
        okButton.onClick.AddListener(OnOkButtonClicked);
        StartCoroutine(PlaySound());
    }

    /// <summary>
    /// Replays the sound every 1.7 seconds by starting itself again; Unity ends the chain when the
    /// object is deactivated or destroyed.
    /// </summary>
    IEnumerator PlaySound()
    {
        AudioManager.instance.PlaySound("Building_Rotate_LP_01");
        yield return new WaitForSeconds(1.7f);
        StartCoroutine(PlaySound());
    }
}
