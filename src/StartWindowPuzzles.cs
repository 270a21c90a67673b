/*
 * Shows the game's levels in a scrolling tk2d list that reuses a small pool of row objects instead
 * of making one per level. buildPuzzleList hides the template row, clones enough copies to fill
 * the visible area plus two, fills stockPuzzles from GameData, then calls UpdateListGraphics.
 * UpdateListGraphics, also called from OnScroll, moves rows between cachedContentItems (shown, one
 * per consecutive level starting at firstCachedItem) and unusedContentItems (the hidden pool).
 * CustomizePuzzleListObject fills and places a row for a level index, and a row's play button
 * loads the level named in that row.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartWindowPuzzles : MonoBehaviour   
{
	public tk2dUILayout stockPuzzleListItem;
	public tk2dUIScrollableArea stockPuzzlesSA;
	public tk2dTextMesh stockPuzzleCountText;

	private List<StockPuzzleDef> stockPuzzles = new List<StockPuzzleDef>();

	// Cached tiles
	private int maxVisibleItems;
	private List<Transform> cachedContentItems = new List<Transform>();
	private List<Transform> unusedContentItems = new List<Transform>();
	/// <summary>
	/// -1 means no rows are shown; otherwise it is the level index held by cachedContentItems[0].
	/// </summary>
	private int firstCachedItem = -1;
	private float itemStride = 0;

	// Use this for initialization
	void Start () 
	{
		buildPuzzleList ();
	}



	// ui button method
	void cmdLoadPuzzle(tk2dUIItem obj){
		Transform parent = obj.transform.parent;
		tk2dTextMesh nameText = parent.Find("Name").GetComponent<tk2dTextMesh>();

		// Drops the first seven characters of the row's displayed name and uses the rest as the
		// puzzle id.
		string puzzleId = nameText.text.Substring (7);


		GA.API.Design.NewEvent (string.Format("puzzle:id_{0}", puzzleId));
		CutsceneSceneController.LoadPuzzle(puzzleId);
	}


	void buildPuzzleList(){
		// Hide the prefab object
		stockPuzzleListItem.transform.parent = null;
		stockPuzzleListItem.transform.gameObject.SetActive(false);

		// Row height plus a 0.01 gap, used both for spacing rows and for turning scroll offsets
		// into level indices.
		itemStride = stockPuzzleListItem.GetMaxBounds ().y - stockPuzzleListItem.GetMinBounds ().y + 0.01f;
		// A visible area of 5.0 with a stride of 1.01 gives ceil(4.95) = 5, plus 2 = 7 rows, which
		// covers partly shown rows at both edges while scrolling.
		maxVisibleItems = Mathf.CeilToInt (stockPuzzlesSA.VisibleAreaLength / itemStride) + 2;

		float y = -0.1f;
		for (int i = 0; i < maxVisibleItems; ++i) {
			tk2dUILayout item = Instantiate(stockPuzzleListItem) as tk2dUILayout;
			item.transform.parent = stockPuzzlesSA.contentContainer.transform;
			item.transform.localPosition = new Vector3(0, y, 0);


			GameObject btn = item.transform.Find("BtnPuzzlePlay").gameObject;
			// The click handler is attached once per pooled row and stays with it as the row is
			// reused for other levels.
			btn.GetComponent<tk2dUIItem>().OnClickUIItem += cmdLoadPuzzle;

			item.transform.gameObject.SetActive(false);
			unusedContentItems.Add(item.transform);
			y += itemStride;
		}	

		// Prepare the list of levels
		for(int level = 1; level <= GameData.numberOfLevels; level ++) {
			StockPuzzleDef spd = GameData.getLevelInfo(level);
			stockPuzzles.Add(spd);
		}
	
		
		// Create list entries
		UpdateListGraphics();
		stockPuzzleCountText.text = "COUNT: " + stockPuzzles.Count.ToString ();
	}

	void CustomizePuzzleListObject(Transform contentRoot, int itemId) {
		contentRoot.Find("Name").GetComponent<tk2dTextMesh>().text = stockPuzzles[itemId].name;

		GameObject btn = contentRoot.Find("BtnPuzzlePlay").gameObject;

		tk2dBaseSprite icon = contentRoot.Find( "Portrait" ).GetComponent<tk2dBaseSprite>();

		tk2dTextMesh count = contentRoot.Find("Count").GetComponent<tk2dTextMesh>();
		tk2dTextMesh score = contentRoot.Find("Score").GetComponent<tk2dTextMesh>();
		tk2dTextMesh time = contentRoot.Find("Time").GetComponent<tk2dTextMesh>();



		if(stockPuzzles[itemId].available) {
			icon.spriteId = 11;
			btn.SetActive(true);
		} 
		else {
			icon.spriteId = 7;
			btn.SetActive(false);
		}
		
		if(stockPuzzles[itemId].completed) {
			count.text = "Balls: " + stockPuzzles[itemId].bestBallc;
			score.text = "Score: " + Utility.formatNumber(stockPuzzles[itemId].bestScore);
			time.text = "Time: " + Utility.formatTime(stockPuzzles[itemId].bestTime);
		}
		else {
			score.text = "Not Completed!";
			count.text = string.Empty;
			time.text = string.Empty;
		}

		// Rows run downward from the content origin, so level 3 with a stride of 1.01 sits at y =
		// -3.03; this overrides the position set when the row was created.
		contentRoot.localPosition = new Vector3(0, -1 * itemId * itemStride, 0);
	}

	void OnScroll(tk2dUIScrollableArea scrollableArea) {
		UpdateListGraphics();
	}

	void UpdateListGraphics() {
		// Value is the scroll fraction; Value 0.5 with content 20.2 and visible 5 gives an offset
		// of 7.6, so the first visible level is floor(7.6 / 1.01) = 7.
		float offset = stockPuzzlesSA.Value * (stockPuzzlesSA.ContentLength - stockPuzzlesSA.VisibleAreaLength);
		int firstVisibleItem = Mathf.FloorToInt( offset / itemStride );
		// Update content size
		float newContentSize = stockPuzzles.Count * itemStride;
		
		// Update content length
		if (!Mathf.Approximately(newContentSize, stockPuzzlesSA.ContentLength)) {	
			// Reset position when list size < visible area
			if (newContentSize < stockPuzzlesSA.VisibleAreaLength) {
				// When every level fits on screen, the scroll resets and every shown row goes back
				// to the pool so the list is rebuilt from level 0.
				stockPuzzlesSA.Value = 0;
				for (int i = 0; i < cachedContentItems.Count; ++i) {
					cachedContentItems[i].gameObject.SetActive(false);
					unusedContentItems.Add(cachedContentItems[i]);
				}
				cachedContentItems.Clear();
				firstCachedItem = -1;
				firstVisibleItem = 0;
			}

			// Update content length
			stockPuzzlesSA.ContentLength = newContentSize;
			
			// Update pos
			if (stockPuzzlesSA.ContentLength > 0) {
				// Rescales the earlier offset to the new scroll range so the same levels stay in
				// view after the length changes.
				stockPuzzlesSA.Value = offset / (stockPuzzlesSA.ContentLength - stockPuzzlesSA.VisibleAreaLength);
			}
		}
		
		// Exclusive end of the visible range, capped at the level count.
		int lastVisibleItem = Mathf.Min(firstVisibleItem + maxVisibleItems, stockPuzzles.Count);
		
		// Remove first if below first visible item
		while (firstCachedItem >= 0 && firstCachedItem < firstVisibleItem) {
			// Drops rows above the visible range from the front, moving firstCachedItem forward
			// with each one.
			firstCachedItem++;
			cachedContentItems[0].gameObject.SetActive(false);
			unusedContentItems.Add(cachedContentItems[0]);
			cachedContentItems.RemoveAt(0);
			if (cachedContentItems.Count == 0) firstCachedItem = -1;
		}
		
		// Remove last if beyond last visible item
		while (firstCachedItem >= 0 && firstCachedItem + cachedContentItems.Count > lastVisibleItem) {
			// Drops rows past lastVisibleItem from the back.
			cachedContentItems[cachedContentItems.Count - 1].gameObject.SetActive(false);
			unusedContentItems.Add(cachedContentItems[cachedContentItems.Count - 1]);
			cachedContentItems.RemoveAt(cachedContentItems.Count - 1);
			if (cachedContentItems.Count == 0) firstCachedItem = -1;
		}
		
		// Add all items if none
		if (firstCachedItem < 0) {
			// With nothing cached, the shown rows are rebuilt from the pool starting at the first
			// visible level.
			firstCachedItem = firstVisibleItem;
			int lastItem = Mathf.Min(firstCachedItem + maxVisibleItems, stockPuzzles.Count);
			for (int i = firstCachedItem; i < lastItem; ++i) {
				// The pool never runs dry here, because at most maxVisibleItems rows are shown at
				// once and the pool was built with exactly that many.
				Transform item = unusedContentItems[0];
				cachedContentItems.Add(item);
				unusedContentItems.RemoveAt(0);
				CustomizePuzzleListObject(item, i);
				item.gameObject.SetActive(true);
			}
		}
		else {
			// Otherwise add to front and back
			while (firstCachedItem > firstVisibleItem) {
				// After scrolling up, new rows are put in front, one level index at a time.
				firstCachedItem--;
				Transform item = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				cachedContentItems.Insert(0, item);
				CustomizePuzzleListObject(item, firstCachedItem);
				item.gameObject.SetActive(true);
			}
			
			// After scrolling down, rows are added at the back until they reach lastVisibleItem.
			while (firstCachedItem + cachedContentItems.Count < lastVisibleItem) {
				Transform item = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				CustomizePuzzleListObject(item, firstCachedItem + cachedContentItems.Count);
				cachedContentItems.Add(item);
				item.gameObject.SetActive(true);
			}
		}
	}
}
