/*
 * One page cell of the scroller, holding a grid of level buttons taken from LevelPool. SetData
 * stores the owning UIRegular, page index and levels, then Refresh despawns earlier buttons and
 * spawns one per level under Grid. Each button's drags are routed to the scroller, which stops
 * snapping while a drag is under way. LevelPool must be set before SetData, and OnDisable despawns
 * the buttons again.
 */
using Dorrimex.Pool;
using Dorrimex.UI;
using Dorrimex.UI.Tween;
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UILevelPage : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
    {
        public GameObject UILevelBtnPrefab;
        public Transform Grid;

        private UIRegular _uiRegular;
        public int Index { get; private set; }
        public List<Game.LevelData> LevelList { get; set; }
        public Pool LevelPool { get; set; }

        private List<UILevelBtn> _uiLevelList = new List<UILevelBtn>();

        void Update()
        {
        }

        public void SetData(UIRegular scrollArea, int index, List<Game.LevelData> levelList)
        {
            _uiRegular = scrollArea;
            Index = index;
            LevelList = levelList;
            this.Refresh();
        }

        public void OnEnable()
        {
            
        }

        public void Refresh()
        {
            this._despawnItems();

            for (int i = 0; i < LevelList.Count; i++)
            {
                var level = LevelList[i];
                UILevelBtn btn = this.LevelPool.Spawn(this.UILevelBtnPrefab).GetComponent<UILevelBtn>();
                this._uiLevelList.Add(btn);
                btn.transform.SetParent(this.Grid);
                btn.transform.ResetLocal();
                btn.SetLevelData(level);
                btn.UIEvent.SetScrollRect(this._uiRegular.Scroller.ScrollRect);
                // The drag handlers are assigned, not added, so a button reused from the pool
                // carries one pair rather than piling up handlers.
                btn.UIEvent.onBeginDrag = delegate (GameObject go, UnityEngine.EventSystems.PointerEventData e)
                {
                    this._uiRegular.Scroller.snapping = false;
                };
                btn.UIEvent.onEndDrag = delegate (GameObject go, UnityEngine.EventSystems.PointerEventData e)
                {
                    this._uiRegular.Scroller.snapping = true;
                };

                // Pop-in is staggered by 0.02 per button: the fifth button (i = 4) waits 0.08.
                var delay = i * 0.02f;
                var tween = btn.TweenSacle;
                // Only on first open, and only for the page being shown, do buttons start at scale
                // zero and play the scale tween.
                if (UIRegular.Ins.FirstOpen && Index == UIRegular.Ins.ShowPageIndex)
                {
                    tween.SetStart();
                    tween.Restart();
                    tween.StartDelay = delay;
                    tween.gameObject.transform.SetLocalScale(0);
                }
            }
        }

        private void _despawnItems()
        {
            for (int i = 0; i < this._uiLevelList.Count; i++)
            {
                var btn = this._uiLevelList[i];
                // Buttons leave this page's Grid for the shared pool transform, and the list is
                // cleared so a later Refresh or OnDisable cannot despawn them twice.
                LevelPool.Despawn(btn.gameObject, false);
                btn.transform.SetParent(UIRegular.Ins.PoolTrans);
            }
            this._uiLevelList.Clear();
        }

        void OnDisable()
        {
            this._despawnItems();
        }
    }
}
