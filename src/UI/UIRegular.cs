/*
 * Shows a chapter's sections as horizontally scrolling pages and acts as the EnhancedScroller's
 * delegate. The cell count comes from Chapter.SectionList, every cell is 646 wide, and each cell
 * is a UILevelPage filled from the "LevelBtn" pool. A row of page dots is rebuilt to match the
 * section count, and the current page is highlighted on scroll-state changes, on snaps and on
 * JumpTo. Chapter must be set before OnUISpawn, because every callback reads it. Scroll speed is
 * capped, and the horizontal position is remembered so a reload restores it.
 */
using Dorrimex.Pool;
using Dorrimex.UI;
using EnhancedUI.EnhancedScroller;
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace UI
{

    public class UIRegular : UIBehaviour<UIRegular>, IEnhancedScrollerDelegate
    {

        public Text ModeName;
        public Text ModeDesc;
        public Transform LevelListTrans;
        public Transform PoolTrans;
        public GameObject BtnBack;
        public GameObject BtnAddCoin;
        public GameObject BtnSetting;
        public EnhancedScroller Scroller;
        public EnhancedScrollerCellView UILevelPagePrefab;
        public Color PagePointColorNormal;
        public Color PagePointColorSelect;
        public Transform PagePointTrans;
        public GameObject PagePointPrefab;
        public Text TextTitle;

        public Pool LevelPool {get;set;}
        /// <summary>
        /// The absolute scroll velocity is capped at this value in ScrollerScrolled.
        /// </summary>
        private const float _maxVelocity = 500f;
        [System.NonSerialized]
        public List<GameObject> PagePointList;
        [System.NonSerialized]
        public ChapterData Chapter;
        [System.NonSerialized]
        public int ShowPageIndex;
        /// <summary>
        /// Holds the last normalized horizontal position, which InitLevelList passes to ReloadData.
        /// </summary>
        private float _currentScrollerPosition;
        [System.NonSerialized]
        public bool FirstOpen;

        public override void Awake()
        {
            base.Awake();
            // Recycled cell views are cleared before this panel becomes the delegate, so
            // GetCellView only reuses views created for this panel.
            Scroller.ClearRecycled();
            Scroller.Delegate = this;
            Scroller.scrollerScrollingChanged += delegate (EnhancedScroller scroller, bool scrolling)
            {
                // When scrolling starts or stops, the highlighted dot follows the cell index found
                // at the current scroll position.
                SetPagePoint(Chapter.SectionList.Count, Scroller.GetCellViewIndexAtPosition(Scroller.ScrollPosition));
            };
            Scroller.scrollerSnapped += delegate (EnhancedScroller scroller, int index, int dataIndex)
            {
                SetPagePoint(Chapter.SectionList.Count, index);
                // The scroller's snapping flag is cleared after each snap completes.
                Scroller.snapping = false;
            };
            Scroller.scrollerScrolled += ScrollerScrolled;
            UIEventListener.Get(BtnBack).onClick += delegate (GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                Back(); 
            };
            UIEventListener.Get(BtnSetting).onClick += delegate (GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                UIOption.Ins.Show();
            };
        }

        public void Start()
        {

        }

        public void SetPagePoint(int count, int index)
        {
            if (PagePointList == null)
            {
                PagePointList = new List<GameObject>();
            }
            int i;
            // For example, with 3 sections and 5 existing dots, dots 0 to 2 are recoloured and
            // dots 3 and 4 are destroyed. With 5 sections and 2 dots, 3 new dots are created. An
            // index outside the range highlights no dot.
            for (i = 0; i < count; i++)
            {
                if (i >= PagePointList.Count)
                {
                    var go = Instantiate(PagePointPrefab, PagePointTrans);
                    go.transform.ResetLocal();
                    PagePointList.Add(go);
                }
                var image = PagePointList[i].GetComponent<Image>();
                image.color = i == index ? PagePointColorSelect : PagePointColorNormal;
                image.gameObject.SetActive(true);
            }
            // The index i does not advance here, because RemoveAt shifts the next dot into
            // position i.
            while (i < PagePointList.Count)
            {
                Destroy(PagePointList[i]);
                PagePointList.RemoveAt(i);
            }
        }

        public override void OnUISpawn()
        {
            FirstOpen = true;
            // The page index is copied from the chapter before the list is reloaded.
            ShowPageIndex = Chapter.ShowPageIndex;
            InitLevelList(Chapter);
            this.ExecuteNextFrame(()=> 
            {
                FirstOpen = false;
            });
        }

        public void InitLevelList(ChapterData chapter)
        {
            // The pool is fetched before ReloadData, because GetCellView passes LevelPool to every
            // page the reload creates.
            LevelPool = PoolManager.Ins["LevelBtn"];
            Chapter = chapter;
            ModeName.text = Chapter.Name;
            ModeDesc.text = Chapter.Desc;
            TextTitle.color = Chapter.LevelColor;
            Scroller.ReloadData(_currentScrollerPosition);
        }

        private void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
        {
            if (Mathf.Abs(scroller.LinearVelocity) > _maxVelocity)
            {
                scroller.LinearVelocity = _maxVelocity * Mathf.Sign(scroller.LinearVelocity);
            }
            // The position is clamped because elastic overscroll can push the normalized position
            // outside 0 to 1. For example, -0.05 is stored as 0.
            _currentScrollerPosition = Mathf.Clamp01(scroller.ScrollRect.horizontalNormalizedPosition);
        }

        public void JumpTo(int index)
        {
            SetPagePoint(Chapter.SectionList.Count, index);
            // Offsets of 0.5 and 0.5 center the target page in the view. A tween time of 0 moves
            // there without animation.
            Scroller.JumpToDataIndex(index, 0.5f, 0.5f, true, EnhancedScroller.TweenType.easeInOutSine, 0f, null);
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return Chapter.SectionList.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Every page has the same fixed size.
            return 646f;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // The cell view is taken from the scroller's recycled views for the prefab, then
            // filled with the pool, this panel, its index and its section.
            UILevelPage uiLevelPage = scroller.GetCellView(UILevelPagePrefab) as UILevelPage;
            uiLevelPage.LevelPool = LevelPool;
            uiLevelPage.SetData(this, dataIndex, Chapter.SectionList[dataIndex]);
            uiLevelPage.gameObject.name = "Section " + dataIndex;
            return uiLevelPage;
        }
    }
}
