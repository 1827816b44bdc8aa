/*
 * A single level button in the level-select scroller. SetLevelData turns a level's pass, lock and
 * best-play flags into which images show, labels the button and tints it with the chapter colour,
 * and spins it only while the level is unlocked but unpassed. Clicks are wired once in Awake and
 * ignored while the scroller moves. A locked level only plays the click sound; otherwise the game
 * UI opens and a normal-mode game is initialised with the stored level. SetLevelData must run
 * before any click, since OnClick reads Level.
 */
using Dorrimex.UI;
using Dorrimex.UI.Tween;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UILevelBtn : MonoBehaviour
    {
        public Text LevelName;
        public Image Renderer;
        public Image BestPlay;
        public Image UnPass;
        public Image Lock;
        public Image LockImg;
        public TweenScale TweenSacle;
        public TweenRotation TweenRotation;

        private UIEventListener _uiEvent;
        /// <summary>
        /// Created on first use, reusing a listener already on the object, so Awake and the owning
        /// page can both reach it in either order.
        /// </summary>
        public UIEventListener UIEvent
        {
            get
            {
                if (_uiEvent == null)
                {
                    _uiEvent = gameObject.GetOrAddComponent<UIEventListener>();
                }

                return _uiEvent;
            }
        }

        public EnhancedScroller Scroller { get; set; }

        public void Awake()
        {
            this.Scroller = UIRegular.Ins.Scroller;

            UIEvent.onClick += delegate (GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                this.OnClick();
            };
        }

        public void OnEnable()
        {
            
        }

        public void Start()
        {
        }

        protected Game.LevelData Level;

        public void SetLevelData(Game.LevelData level)
        {
            this.Level = level;

            this.UnPass.gameObject.SetActive(!level.Pass);
            this.Lock.gameObject.SetActive(level.Lock);
            this.LockImg.gameObject.SetActive(level.Lock);
            this.BestPlay.gameObject.SetActive(level.BestPlay);
            this.LevelName.gameObject.SetActive(!level.Lock);

            // The label is one-based: ChapterIndex 0 shows "1".
            this.LevelName.text = (Level.ChapterIndex + 1).ToString();
            Renderer.color = level.Chapter.LevelColor;
            UnPass.color = level.Chapter.LevelColor;

            // Only a playable, unbeaten level keeps rotating; passed or locked ones stop and are
            // put back at the tween's start.
            if (!Level.Pass && !level.Lock)
            {
                TweenRotation.SetStart();
                TweenRotation.Restart();
            }
            else
            {
                TweenRotation.Stop();
                TweenRotation.SetStart();
            }
        }

        public void OnDisable()
        {
            
        }

        public void OnClick()
        {
            if (Scroller.IsScrolling)
            {
                return;
            }

            SoundManager.Ins.PlayClick();

            if (Level.Lock)
            {
                return;
            }

            UIGame.Ins.Show();
            Game.GameModeBase.GetGameModeBase(Game.GameMode.Normal);
            // GameStart is not called here directly but deferred to the callback handed to
            // GameInit.
            Game.GameModeBase.Ins.GameInit(this.Level, delegate ()
            {
                Game.GameModeBase.Ins.GameStart();
            });
        }
    }
}
