/*
 * Snaps a vertical scroll view to whole pages and keeps the selected level in step. Page height is
 * the content height divided by totalPages, and Start jumps to the unlocked classic level. Each
 * frame, a fast fling tracks the nearest page, a slowing scroll commits that page and stops, an
 * off-page position eases back at 300 units per second, and a settled position expands the
 * selection bar. gotoPage queues a page change.
 */
using UnityEngine;
using UnityEngine.UI;


public class UHScrollRectPagination : MonoBehaviour {
    ScrollRect _sr;
    UHLevelSelectionManager _levelSelectionManager;
    public int currentPage = 0;
    public int totalPages = 11;
    /// <summary>
    /// -1 means no gotoPage change is pending; while one is pending, a settled page does not
    /// re-expand the bar.
    /// </summary>
    int tempPage = -1;
    ScrollRect sr
    {
        get
        {
            if (_sr == null)
            {
                _sr = GetComponent<ScrollRect>();
            }
            return _sr;
        }
        
    }

    void Start()
    {
        float heightOfEachPage = sr.content.sizeDelta.y/totalPages;
        currentPage = UHLevelManager.instance.unlockedLevelForMode(LevelMode.classic);
        Object.FindObjectOfType<UHLevelSelectionManager>().selectedLevelItem = currentPage;
         sr.content.anchoredPosition = new Vector2(sr.content.anchoredPosition.x, currentPage * heightOfEachPage);
    }
	
    UHLevelSelectionManager levelSelectionManager
    {
        get
        {
            if (_levelSelectionManager == null)
            {
                _levelSelectionManager = Object.FindObjectOfType<UHLevelSelectionManager>();
            }
            return _levelSelectionManager;
        }
    }
	// Update is called once per frame
	void Update () {
        float heightOfEachPage = sr.content.sizeDelta.y/totalPages;
        if(sr.velocity.magnitude >= 50){
            
            int selected = 0;
            // Rounds to the nearest page: with page height 100 and y 230, div is 3 and limit is
            // 250, so y floors to page 2, while y 260 ceils to page 3.
            float div = Mathf.CeilToInt(sr.content.anchoredPosition.y / heightOfEachPage);
            float limit = heightOfEachPage * div - (heightOfEachPage / 2);
            if (sr.content.anchoredPosition.y < limit)
            {
                selected = Mathf.FloorToInt(sr.content.anchoredPosition.y / heightOfEachPage);
            }
            else
            {
                selected = Mathf.CeilToInt(sr.content.anchoredPosition.y / heightOfEachPage);
            }
            currentPage = selected;
        }
        else if(!(sr.velocity.magnitude == 0 || sr.velocity.magnitude >= 50)){
            
              int selected = 0;
            float div = Mathf.CeilToInt(sr.content.anchoredPosition.y / heightOfEachPage);
            float limit = heightOfEachPage * div - (heightOfEachPage / 2);
            if (sr.content.anchoredPosition.y < limit)
            {
                selected = Mathf.FloorToInt(sr.content.anchoredPosition.y / heightOfEachPage);
            }
            else
            {
                selected = Mathf.CeilToInt(sr.content.anchoredPosition.y / heightOfEachPage);
            }
            levelSelectionManager.selectedLevelItem = selected;
            currentPage = selected;
            sr.velocity = Vector2.zero;



            FindObjectOfType<DC_LevelSelectionBar>().expand = false;
        }else if (!(sr.content.anchoredPosition.y < heightOfEachPage * currentPage + 2 && sr.content.anchoredPosition.y > heightOfEachPage * currentPage - 2))
        {
            float reqHeight = heightOfEachPage * currentPage;
            sr.content.anchoredPosition = Vector2.MoveTowards(sr.content.anchoredPosition, new Vector2(sr.content.anchoredPosition.x, reqHeight), 300*Time.deltaTime);
            FindObjectOfType<DC_LevelSelectionBar>().expand = false;
        }
        else if (sr.content.anchoredPosition.y < heightOfEachPage * currentPage + 2 && sr.content.anchoredPosition.y > heightOfEachPage * currentPage - 2)
        {
            if (tempPage == -1)
            {
                FindObjectOfType<DC_LevelSelectionBar>().expand = true;
            }
            // The second-to-last page is not forced to its exact offset and stays wherever it
            // settled within 2 units.
            if (currentPage != totalPages - 2)
            {
                sr.content.anchoredPosition = new Vector2(sr.content.anchoredPosition.x, heightOfEachPage * currentPage);
            }
            sr.velocity = Vector2.zero;
        }
	}


    public void gotoPage(int pageNumber)
    {
        tempPage = pageNumber;
        FindObjectOfType<DC_LevelSelectionBar>().expand = false;
        // The change applies 0.5 s later through updatePage; until then Update still targets the
        // old page, with the bar collapsed.
        Invoke("updatePage", 0.5f);
    }

    public void updatePage()
    {
        levelSelectionManager.selectedLevelItem = tempPage;
        currentPage = tempPage;
        tempPage = -1;
    }
}
