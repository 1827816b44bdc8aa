/*
 * Plays an automatic demonstration of a solution. For each path in Chessboard.Ins.Result, in
 * order, it slides Indicator from cell to cell and sends simulated pointer down, drag and up
 * events to Lineboard and the cells, so the normal drawing code links the path. StartGuide queues
 * one AsyncTask step per path, plus a final GameCheck, and each step runs _linkLine as a
 * coroutine. _linkLine and Click share the flag fields and _currentIndex: after a path is drawn,
 * either a click or a 0.5 s wait lets the next path start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dorrimex.Async;
using Dorrimex.Extension;
using Dorrimex.Media;
using Dorrimex.Pool;
using Dorrimex.UI;
using Dorrimex.UI.Tween;
using Dorrimex.UI.Tween.Internal;
using Dorrimex.Util;
using static Dorrimex.CoreExtension;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
	public class Guideboard : MonoSingleton<Guideboard>
	{
		public GameObject Indicator;
		[NonSerialized]
		public List<TweenBase> ShowAnima;
		[NonSerialized]
		public List<TweenBase> HideAnima;
		UIEventListener _uiEvent;
		/// <summary>
		/// _allowNext lets the next queued path go ahead. _isMoving covers a path's whole
		/// demonstration, and _isWaitForClick covers only the wait after it, which is when Click
		/// may skip ahead.
		/// </summary>
		bool _allowNext;
		bool _isMoving;
		bool _isWaitForClick;
		int _currentIndex;
		List<Coroutine> _linkCoroutines;
		protected override void Awake()
		{
			base.Awake();
			Indicator.gameObject.SetActive(false);
			
			_uiEvent = UIEventListener.Get(gameObject);
			_uiEvent.onClick                    += Click;

			// Indicator's tweens are split by Tag here, before the Play and Stop methods index
			// these lists.
			ShowAnima = Indicator.GetComponentsInChildren<TweenBase>().Find(tween => tween.Tag == "Show");
			HideAnima = Indicator.GetComponentsInChildren<TweenBase>().Find(tween => tween.Tag == "Hide");
			Indicator.SetActive(false);
			_linkCoroutines = new List<Coroutine>();
		}

		public void PlayShowAnima(float delayTime = 0f)
		{
			for(var i = 0; i < ShowAnima.Count; i++)
			{
				var anima = ShowAnima[i];
				anima.SetStart();
				anima.StartDelay = delayTime;
				anima.Restart();
			}
		}

		public void PlayHideAnima(float delayTime = 0f)
		{
			for(var i = 0; i < HideAnima.Count; i++)
			{
				var anima = HideAnima[i];
				anima.SetStart();
				anima.StartDelay = delayTime;
				anima.Restart();
			}
		}

		public void StopAllAnima()
		{
			for(var i = 0; i < ShowAnima.Count; i++)
			{
				var anima = ShowAnima[i];
				anima.Stop();
			}

			for(var i = 0; i < HideAnima.Count; i++)
			{
				var anima = HideAnima[i];
				anima.Stop();
			}
		}

		public void OnEnable()
		{
		}

		public void OnDisable()
		{
			for(var i = _linkCoroutines.Count -1; i >= 0 ; i--)
			{
				var coroutine = _linkCoroutines[i];
                StopCoroutine(coroutine);
				_linkCoroutines.Remove(coroutine);
			}
		}


		public void StartGuide()
		{
			_linkCoroutines.Clear();
			var links = Chessboard.Ins.Result;
			var asyncTask = new AsyncTask();
			var i = 0;
			// Starts at -1 so that no predicate holds before the first coroutine ends. _linkLine
			// increments it as each path finishes, for example to 0 after the first path, which
			// with _allowNext opens the step for linkIndex 0.
			_currentIndex = -1;
            foreach (var link in links)
			{
				var path = link.Value;
				// Copied on each iteration so each lambda captures its own index rather than the
				// shared counter.
				var linkIndex = i;
				asyncTask.Append(() =>
				{
					var coroutine = StartCoroutine(_linkLine(path));
					_linkCoroutines.Add(coroutine);
                }, 
				() =>
				{
					return _allowNext && linkIndex == _currentIndex;
				});
				i ++;
			}

			asyncTask.Append(()=> 
			{
				GameModeBase.Ins.GameCheck();
			},
			()=> 
			{
				return true;
			});
			asyncTask.Execute(this);
        }

		private int _colorIndex;
		IEnumerator _linkLine(List<CellItem> path)
		{	
			_allowNext = false;
			_isMoving = true;
			_isWaitForClick = false;
			
			yield return new WaitForSeconds(0.5f);
			Indicator.SetActive(true);
			Indicator.transform.position = path[0].transform.position;
			StopAllAnima();
			PlayShowAnima();
			yield return new WaitForSeconds(0.16f);

			// Down goes to Lineboard and then to the first cell, followed by drags and finally
			// ups, in the same order as a real touch.
			ExecuteEvents.Execute<IPointerDownHandler>(Lineboard.Ins.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute<IPointerDownHandler>(path.First().gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
			_colorIndex = path[0].ColorIndex;

			for(var i = 0; i < path.Count - 1; i ++)
			{
				var item1 = path[i];
				var item2 = path[i + 1];
				
				var time = 0f;
				// Each segment lasts 0.1 s but advances by Time.fixedUnscaledDeltaTime per frame.
				// With a 0.02 s fixed step that is about six frames, whatever the real frame rate.
				var timePerLine = 0.1f;
				while (time <= timePerLine)
				{
					var factor = Mathf.Lerp(0, 1, time/ timePerLine);
					Vector3 pos = Vector3.Lerp(item1.transform.position, item2.transform.position, factor);
					Indicator.transform.position = pos;

					time += Time.fixedUnscaledDeltaTime;
					// For the first half of the segment the drag goes to the starting cell, and
					// for the second half to the next cell.
					if(factor < 0.5f)
					{
						ExecuteEvents.Execute<IDragHandler>(item1.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.dragHandler);
                    }
					else
					{
						ExecuteEvents.Execute<IDragHandler>(item2.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.dragHandler);
					}
					Lineboard.Ins.TouchTip.transform.position = pos;
					yield return null;
				}

				yield return null;
			}

			ExecuteEvents.Execute<IPointerUpHandler>(path.First().gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
			ExecuteEvents.Execute<IPointerUpHandler>(Lineboard.Ins.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);

			PlayHideAnima();
			yield return new WaitForSeconds(0.16f);
			Indicator.SetActive(false);
			_isWaitForClick = true;
			_currentIndex ++;

			var timeWait = 0f;
			// Waits up to 0.5 s. A Click in this window has already reset the flags and set
			// _allowNext, so the coroutine just exits.
			while (timeWait <= 0.5f && !_allowNext)
			{
				timeWait += Time.deltaTime;
				yield return null;
			}

			if(_allowNext)
			{
				yield break;
			}

			_isMoving = false;
			_isWaitForClick = false;
			_allowNext = true;
		}

		/// <summary>
		/// Only acts during the wait after a path is drawn. Clicks made while the indicator is
		/// moving are ignored.
		/// </summary>
		public void Click(GameObject go, PointerEventData data)
		{
			if(!_allowNext)
			{
				if(_isMoving && _isWaitForClick)
				{
					_isMoving = false;
					_isWaitForClick = false;
					_allowNext = true;
				}
			}
		}
	}
}
