/*
 * Adjusts a chapter panel's child objects at Start according to whether the player owns the level
 * pack named by chapterPackIdentifier. The first pass decides whether the lock panel, the buy-pack
 * upsell or the chapter buttons are shown. "CLASSIC" is handled separately and ties its upsell to
 * chapter 2 being unlocked. A second pass shows the "SwipeToMorePacks" child only when the pack is
 * owned. An identifier with no pack data leaves the first pass with nothing to do and hides the
 * swipe hint.
 */
using Belvono.Utilities.Extensions;
using DaltaRa.Unity.Ext;
using UnityEngine;

public class ChapterParentController : MonoBehaviour
{
    public string chapterPackIdentifier;
    private LevelStore store;

    private const string CURRENT_CHAPTER_UNLOCK_UPSELL_CHILD = "LevelLockedPanel";
    private const string BUY_PACK_UPSELL_CHILD = "LevelPackUI_BuyPackUpsell";
    private const string CHAPTER_BUTTONS_CHILD = "ChapterButtons";
    private const string FORWARD_ARROW_ATTENTION_BANNER_CHILD = "ForwardAttentionBanner";
    private const string FORWARD_ARROW_CHILD = "LevelPackUI_ForwardButton";
    private const string SWIPE_TO_MORE_PACKS = "SwipeToMorePacks";
   
    private void Awake()
    {
        store = ColorZenGameEngine.Instance.Store;
    }
    
    void Start()
    {
        checkToHideChapterButtons();
        checkToAdvertiseNextChapterPack();
    }
    
    private void checkToHideChapterButtons()
    {
        bool playerOwnsPack = false;
        LevelPackData packForLevelPackChapter = LevelPackDataManager.GetLevelPackData(chapterPackIdentifier);
        if (packForLevelPackChapter != null)
        {
            if (PlayerDataManager.checkPlayerOwnsPack(packForLevelPackChapter))
            {
                playerOwnsPack = true;
            }
            
            string firstLevelInChapterPack = packForLevelPackChapter.getFirstLevelInPack();
            // The upsell is hidden up front, so each branch below only has to re-show it where it
            // applies.
            Transform buyPackUpsellContainer = transform.FindChildRecursive(BUY_PACK_UPSELL_CHILD);
            if (buyPackUpsellContainer)
            {
                buyPackUpsellContainer.gameObject.SetActive(false);
            }
                        
            // Owned pack: the lock panel is hidden and, since playerOwnsPack is true here, the
            // upsell stays hidden; this branch alone logs a missing upsell child.
            if (playerOwnsPack)
            {
                // Transform.FindChild looks at direct children only.
                Transform unlockPack = gameObject.transform.FindChild(CURRENT_CHAPTER_UNLOCK_UPSELL_CHILD);
                if (unlockPack)
                {
                    unlockPack.gameObject.SetActive(false);
                }
                
                bool showBuyPackChildGO = false;
                
                if (playerOwnsPack)
                {
                    showBuyPackChildGO = false;
                }
                else
                {
                    showBuyPackChildGO = true; 
                }
                
                Transform buyPackUpsellChild = transform.FindChildRecursive(BUY_PACK_UPSELL_CHILD);
                if (buyPackUpsellChild)
                {
                    buyPackUpsellChild.gameObject.SetActive(showBuyPackChildGO);
                }
                else
                {
                	DebugUtils.LogError("Couldn't find LevelPackUI_BuyPackUpsell to modify, did it get renamed?");	
                }
            }
            else if (chapterPackIdentifier != "CLASSIC" 
                     && PlayerDataManager.DataManager.IsLevelOwned(firstLevelInChapterPack))
            {
                Transform unlockPack = gameObject.transform.FindChild(CURRENT_CHAPTER_UNLOCK_UPSELL_CHILD);
                if (unlockPack)
                {
                    unlockPack.gameObject.SetActive(false);
                }
                
                bool showBuyPackChildGO = false;
                
                if (playerOwnsPack)
                {
                    showBuyPackChildGO = false;
                }
                else
                {
                    showBuyPackChildGO = true; 
                }
                
                Transform buyPackUpsellChild = transform.FindChildRecursive(BUY_PACK_UPSELL_CHILD);
                if (buyPackUpsellChild)
                {
                    buyPackUpsellChild.gameObject.SetActive(showBuyPackChildGO);
                }
            }
            else if (chapterPackIdentifier == "CLASSIC")
            {
                // CLASSIC is never owned in this branch, because ownership takes the first branch,
                // so the upsell shows exactly when chapter 2 is unlocked.
                if (!PlayerDataManager.DataManager.IsChapterUnlocked(2)
                   || playerOwnsPack)
                {
                    bool showBuyPackChildGO = false;
                    
                    Transform buyPackUpsellChild = transform.FindChildRecursive(BUY_PACK_UPSELL_CHILD);
                    if (buyPackUpsellChild)
                    {
                        buyPackUpsellChild.gameObject.SetActive(showBuyPackChildGO);
                    }
                }
                else if (PlayerDataManager.DataManager.IsChapterUnlocked(2) && !playerOwnsPack)
                {
                    bool showBuyPackChildGO = true;
                    
                    Transform buyPackUpsellChild = transform.FindChildRecursive(BUY_PACK_UPSELL_CHILD);
                    if (buyPackUpsellChild)
                    {
                        buyPackUpsellChild.gameObject.SetActive(showBuyPackChildGO);
                    }
                }
                
            }
            else
            {
                // An unowned pack whose first level is not owned loses its chapter buttons; the
                // lock panel is left as it was.
                Transform chapterButtons = transform.FindChild(CHAPTER_BUTTONS_CHILD);
                if (chapterButtons)
                {
                    chapterButtons.gameObject.SetActive(false);
                }
            }
        }
    }

    private void checkToAdvertiseNextChapterPack()
    {
        bool playerOwnsPack = false;
        LevelPackData packForLevelPackChapter = LevelPackDataManager.GetLevelPackData(chapterPackIdentifier);
        if (packForLevelPackChapter != null)
        {
            if (PlayerDataManager.checkPlayerOwnsPack(packForLevelPackChapter))
            {
                playerOwnsPack = true;
            }
        }
        
        // A null pack leaves playerOwnsPack false, so the hint is hidden; a missing hint child is
        // skipped silently.
        Transform swipeToArrows = transform.FindChildRecursive(SWIPE_TO_MORE_PACKS);
        if (playerOwnsPack)
        {
            if (swipeToArrows)
            {
                Debug.Log("Advertising next pack");
                swipeToArrows.gameObject.SetActive(true);   
            }
        }
        else
        {
            if (swipeToArrows)
            {
                Debug.Log("Not advertising next pack");
                swipeToArrows.gameObject.SetActive(false);
            }
        }   
    }
    
}
